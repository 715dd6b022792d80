# Stands in for the CRM server whose SOAP service CRM_Service.QuariZaSoap calls: one user, all in memory.
# Start: python3 stubs/crm_server.py PORT USER PASSWORD
import hashlib, sys, uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.sax.saxutils import escape

USER = (sys.argv[2], hashlib.md5(sys.argv[3].encode()).hexdigest())
USER_ID = str(uuid.uuid4())
sessions, records, modules, pairs = set(), {}, {}, []

def get_server_version():
    return "1.0"

def create_session(user_name, password):
    return "Success" if (user_name, password) == USER else "Failed"

def login(user_auth, **_):
    id = "-1"
    if create_session(user_auth["user_name"], user_auth["password"]) == "Success":
        id = str(uuid.uuid4())
        sessions.add(id)
    return {"id": id}

def seamless_login(session):
    return int(session in sessions)

def get_user_id(**_):
    return USER_ID

def set_entry(module_name, name_value_list=(), **_):
    fields = {nv["name"]: nv.get("value") for nv in name_value_list}
    id = fields["id"] = fields.get("id") if fields.get("id") in records else str(uuid.uuid4())
    records.setdefault(id, {}).update(fields)
    modules.setdefault(id, module_name)
    return {"id": id}

def set_note_attachment(note, **_):
    return set_entry("Notes", [{"name": k, "value": note.get(k)} for k in ("id", "filename", "file")])

def entry(id, select_fields):
    values = [{"name": k, "value": v} for k, v in records[id].items() if k in select_fields or not select_fields]
    return {"id": id, "module_name": modules[id], "name_value_list": values}

def find(ids, module_name, query=""):
    field, _, value = query.partition("=")
    return [id for id in ids if modules.get(id) == module_name and (not query or records[id].get(field.split(".")[-1].strip()) == value.strip(" '"))]

def get_entries(module_name, ids=(), select_fields=(), **_):
    return {"entry_list": [entry(id, select_fields) for id in find(ids, module_name)]}

def get_entry_list(module_name, query="", order_by="", offset=0, select_fields=(), max_results=0, **_):
    ids = sorted(find(records, module_name, query), key=lambda id: records[id].get(order_by) or "")
    ids = ids[int(offset):int(offset) + int(max_results)]
    return {"result_count": len(ids), "next_offset": int(offset) + len(ids), "entry_list": [entry(id, select_fields) for id in ids]}

def set_relationships(set_relationship_list=(), **_):
    kept = [p for p in ((r.get("module1_id"), r.get("module2_id")) for r in set_relationship_list) if set(p) <= set(records) | {USER_ID}]
    pairs.extend(kept)
    return {"created": len(kept), "failed": len(set_relationship_list) - len(kept)}

def get_relationships(module_id, related_module, related_module_query="", **_):
    related = [p[1 - p.index(module_id)] for p in pairs if module_id in p]
    return {"ids": [{"id": id} for id in find(related, related_module, related_module_query)]}

def contacts(user_name, password, found):
    if create_session(user_name, password) != "Success":
        raise Exception("Invalid Login")
    return [{"id": id, "type": modules[id], "name1": f.get("first_name", f.get("name")), "name2": f.get("last_name"),
             "email_address": f.get("email1")} for id, f in records.items() if found(lambda k: (f.get(k) or "").lower())]

def contact_by_email(user_name, password, email_address):
    return contacts(user_name, password, lambda f: f("email1") == email_address.lower())

def search(user_name, password, name):
    return contacts(user_name, password, lambda f: any(name.lower() in f(k) for k in ("first_name", "last_name", "name")))

def read(e):
    if e.tag in ("name_value_list", "set_relationship_list", "select_fields", "ids"):
        return [read(item) for item in e]
    return {c.tag: read(c) for c in e} if len(e) else e.text or ""

def write(tag, value):
    if isinstance(value, dict):
        value = "".join(write(k, v) for k, v in value.items() if v is not None)
    elif isinstance(value, list):
        value = "".join(write({"entry_list": "entry_value", "name_value_list": "name_value", "ids": "id_mod"}.get(tag, "contact_detail"), v) for v in value)
    else:
        value = escape(str(value))
    return "<%s>%s</%s>" % (tag, value, tag)

class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        envelope = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        for e in envelope.iter():
            e.tag = e.tag.split("}")[1]
        name, args = envelope[-1][0].tag, {c.tag: read(c) for c in envelope[-1][0]}
        try:
            if "session" in args and args["session"] not in sessions and name != "seamless_login":
                raise Exception("Invalid Session ID")
            code, body = 200, '<%sResponse xmlns="http://tempuri.org/">%s</%sResponse>' % (name, write(name + "Result", globals()[name](**args)), name)
        except Exception as ex:
            code, body = 500, write("s:Fault", {"faultcode": "s:Server", "faultstring": ex, "detail": ""})
        self.send_response(code)
        self.send_header("Content-Type", "text/xml")
        self.end_headers()
        self.wfile.write(('<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>%s</s:Body></s:Envelope>' % body).encode())

server = HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print("listening", flush=True)
server.serve_forever()
