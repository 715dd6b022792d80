/*
 * Client proxy for a SOAP web service whose operations cover sessions, login, contact lookup, and
 * reading and writing module entries, notes and relationships. Each method passes its arguments to
 * Invoke under the operation name and casts the first element of the returned array to its result
 * type. A fault from the server surfaces as SoapException. The plain classes below carry requests
 * and replies, and XmlSerializer maps each public field to an element of the same name. Url must
 * be set on the proxy before any call, because nothing here sets it.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace IEToolbarEngine.CRM_Service
{
    /// <summary>
    /// All operations default to document/literal messages in the namespace named here, and each
    /// SOAP action is built from that namespace and the operation name.
    /// </summary>
    [WebServiceBinding(Name = "QuariZaSoap", Namespace = "http://tempuri.org/")]
    public class QuariZaSoap : SoapHttpClientProtocol
    {
        [SoapDocumentMethod]
        public string get_server_version()
        {
            // Invoke returns the reply's values as an array whose element 0 is the return value. A
            // reply of another type makes the cast throw InvalidCastException.
            return (string)Invoke("get_server_version", new object[0])[0];
        }

        [SoapDocumentMethod]
        public string create_session(string user_name, string password)
        {
            // The array must list arguments in the same order as this method's parameters, because
            // Invoke matches them by position.
            return (string)Invoke("create_session", new object[] { user_name, password })[0];
        }

        [SoapDocumentMethod]
        public set_entry_result login(user_auth user_auth, string application_name)
        {
            return (set_entry_result)Invoke("login", new object[] { user_auth, application_name })[0];
        }

        [SoapDocumentMethod]
        public int seamless_login(string session)
        {
            return (int)Invoke("seamless_login", new object[] { session })[0];
        }

        [SoapDocumentMethod]
        public string get_user_id(string session)
        {
            return (string)Invoke("get_user_id", new object[] { session })[0];
        }

        [SoapDocumentMethod]
        public contact_detail[] contact_by_email(string user_name, string password, string email_address)
        {
            // Unlike the session-based calls, this call and search send the user name and password
            // with every request instead of a session string.
            return (contact_detail[])Invoke("contact_by_email", new object[] { user_name, password, email_address })[0];
        }

        [SoapDocumentMethod]
        public contact_detail[] search(string user_name, string password, string name)
        {
            return (contact_detail[])Invoke("search", new object[] { user_name, password, name })[0];
        }

        [SoapDocumentMethod]
        public set_entry_result set_entry(string session, string module_name, name_value[] name_value_list)
        {
            return (set_entry_result)Invoke("set_entry", new object[] { session, module_name, name_value_list })[0];
        }

        [SoapDocumentMethod]
        public set_relationship_list_result set_relationships(string session, set_relationship_value[] set_relationship_list)
        {
            return (set_relationship_list_result)Invoke("set_relationships", new object[] { session, set_relationship_list })[0];
        }

        [SoapDocumentMethod]
        public set_entry_result set_note_attachment(string session, note_attachment note)
        {
            return (set_entry_result)Invoke("set_note_attachment", new object[] { session, note })[0];
        }

        [SoapDocumentMethod]
        public get_entry_list_result get_entry_list(string session, string module_name, string query, string order_by, int offset, string[] select_fields, int max_results, int deleted)
        {
            // Every argument, including offset, max_results and deleted, is sent as given. Nothing
            // here checks ranges or pages through next_offset.
            return (get_entry_list_result)Invoke("get_entry_list", new object[] { session, module_name, query, order_by, offset, select_fields, max_results, deleted })[0];
        }

        [SoapDocumentMethod]
        public get_relationships_result get_relationships(string session, string module_name, string module_id, string related_module, string related_module_query, int deleted)
        {
            return (get_relationships_result)Invoke("get_relationships", new object[] { session, module_name, module_id, related_module, related_module_query, deleted })[0];
        }

        [SoapDocumentMethod]
        public get_entry_result get_entries(string session, string module_name, string[] ids, string[] select_fields)
        {
            return (get_entry_result)Invoke("get_entries", new object[] { session, module_name, ids, select_fields })[0];
        }
    }

    public class user_auth
    {
        public string user_name, password, version;
    }

    public class set_entry_result
    {
        public string id;
    }

    public class contact_detail
    {
        public string id, type, name1, name2, email_address;
    }

    public class name_value
    {
        public string name, value;
    }

    public class entry_value
    {
        public string id, module_name;
        public name_value[] name_value_list;
    }

    public class get_entry_list_result
    {
        /// <summary>
        /// next_offset is only handed back to the caller, and no method in this proxy reads it.
        /// </summary>
        public int result_count, next_offset;
        public entry_value[] entry_list;
    }

    public class get_entry_result
    {
        public entry_value[] entry_list;
    }

    public class set_relationship_value
    {
        public string module1, module1_id, module2, module2_id;
    }

    public class set_relationship_list_result
    {
        public int created, failed;
    }

    public class note_attachment
    {
        public string id, filename, file;
    }

    public class get_relationships_result
    {
        public id_mod[] ids;
    }

    public class id_mod
    {
        public string id;
    }
}
