/*
 * Integration tests that start a local Python CRM stub and check settings, screen capture, page
 * saving, login, contact search, and entry, note and relationship calls against it. xUnit builds
 * one CrmServer for the whole class but a new BLTests for every test. Each test therefore begins
 * by rewriting the URL, user and password settings and logging in.
 */
using System;
using System.Diagnostics;
using System.IO;
using IEToolbarEngine;
using IEToolbarEngine.CRM_Service;
using Xunit;

public class CrmServer : IDisposable
{
    /// <summary>
    /// The stub is started with port 18080 and the credentials user and secret, which match the
    /// settings written in the BLTests constructor.
    /// </summary>
    Process process = Process.Start(new ProcessStartInfo("python3", "../../../../stubs/crm_server.py 18080 user secret") { UseShellExecute = false, RedirectStandardOutput = true });

    public CrmServer()
    {
        // Blocks until the stub prints its first line, so no test connects before the server is
        // ready.
        process.StandardOutput.ReadLine();
    }

    public void Dispose()
    {
        process.Kill();
    }
}

public class BLTests : IClassFixture<CrmServer>
{
    BL bl = new BL();

    public BLTests()
    {
        bl.RegistryWrite(bl.URL_key, "http://127.0.0.1:18080/");
        bl.RegistryWrite(bl.USER_key, "user");
        bl.RegistryWrite(bl.PASS_key, "secret");
        bl.Login();
    }

    string Add(string module, string name, string email)
    {
        return bl.set_entry(module, new name_value[] { new name_value { name = "name", value = name }, new name_value { name = "email1", value = email } }).id;
    }

    [Fact]
    public void SettingsAreWrittenReadAndDeleted()
    {
        bl.RegistryWrite("key", "value");
        Assert.Equal("value", bl.RegistryRead("key"));
        bl.RegistryDelete("key");
        Assert.Null(bl.RegistryRead("key"));
    }

    [Fact]
    public void ScreenIsCapturedInTheSetFormat()
    {
        bl.RegistryWrite(bl.IMAGE_Format, "gif");
        Assert.StartsWith("GIF", File.ReadAllText(bl.fotocek(1)));
    }

    [Fact]
    public void OpenPageIsSavedAsMht()
    {
        string page = Path.GetTempFileName();
        File.WriteAllText(page, "saved page");
        new SHDocVw.InternetExplorer().Navigate(new Uri(page).AbsoluteUri);
        new SHDocVw.InternetExplorer { Document = new object() };
        bl.RegistryWrite(bl.IMAGE_Format, "mht");
        string mht = File.ReadAllText(bl.fotocek(1));
        Assert.Contains("multipart/related", mht);
        Assert.Contains("saved page", mht);
    }

    [Fact]
    public void LoginChecksThePassword()
    {
        Assert.True(bl.LoginTest("user", "secret", "http://127.0.0.1:18080/") && bl.Login() && bl.IsLoged());
        // Only the stored password changes here. The constructor writes secret again before the
        // next test, so the other tests are unaffected.
        bl.RegistryWrite(bl.PASS_key, "wrong");
        Assert.False(bl.LoginTest("user", "wrong", "http://127.0.0.1:18080/") || bl.Login());
    }

    [Fact]
    public void ContactsAreFoundByNameAndEmail()
    {
        string id = Add("Contacts", "Ada Lovelace", "ada@example.org");
        Add("Contacts", "Alan Turing", "alan@example.org");
        // "lovel" matches only Ada Lovelace, and the upper-case address still finds her, so the
        // stub's name and email lookups ignore case.
        Assert.Equal(id, Assert.Single(bl.Search("lovel")).id);
        Assert.Equal(id, Assert.Single(bl.ContactByEmail("ADA@example.org")).id);
        Assert.Empty(bl.ContactByEmail("nobody@example.org"));
    }

    [Fact]
    public void EntriesAreListedAndRead()
    {
        Add("Accounts", "c", "oslo");
        string b = Add("Accounts", "b", "oslo");
        Add("Accounts", "a", "rome");
        // Two accounts have email1 'oslo', "b" and "c". Ordered by name they are b, c, and offset
        // 1 skips b, so the first entry is c, carrying only the selected name field.
        entry_value entry = bl.get_entry_list("Accounts", "accounts.email1 = 'oslo'", "name", 1, new string[] { "name" }, 5, 0).entry_list[0];
        Assert.Equal("c", Assert.Single(entry.name_value_list).value);
        Assert.Equal("b", bl.get_entries("Accounts", new string[] { b }, new string[] { "name" }).entry_list[0].name_value_list[0].value);
    }

    [Fact]
    public void NoteKeepsItsAttachmentAndIsRelatedToTheUser()
    {
        string note = Add("Notes", "", "");
        bl.set_note_attachment(new note_attachment { id = note, filename = "a.txt" });
        Assert.Equal("a.txt", bl.get_entries("Notes", new string[] { note }, new string[] { "filename" }).entry_list[0].name_value_list[0].value);
        // Links the logged-in user to the note. The module names in the relationship are left
        // null.
        bl.set_relationships(new set_relationship_value[] { new set_relationship_value { module1_id = bl.wService.get_user_id(BL.session), module2_id = note } });
        Assert.Equal(note, Assert.Single(bl.get_relationships("Users", "Notes", "", 0).ids).id);
    }

    [Fact]
    public void UnknownSessionIsRefused()
    {
        // session is assigned through the type, so it is static, and every instance sees this
        // value.
        BL.session = "unknown";
        Assert.Throws<System.Web.Services.Protocols.SoapException>(() => bl.get_entries("Notes", null, null));
    }
}
