/*
 * Wraps a SOAP CRM service for a browser toolbar, keeping the server address and credentials in
 * the registry and capturing the current screen or page to a file. Login reads the stored user and
 * password, opens a session and saves its id in the static session field. The session-based calls
 * (set_entry, get_entry_list and the rest) pass that id, so Login must succeed first.
 * ContactByEmail and Search send the user name and hashed password on every call instead. The
 * capture methods write into the ApplicationData folder and return a path or a success flag.
 */
using System;
using IEToolbarEngine.CRM_Service;
using Utility.ModifyRegistry;
using Microsoft.Win32;

namespace IEToolbarEngine
{
    public class BL
    {
        /// <summary>
        /// Each BL instance has its own registry helper, but auth, entry_result, version and
        /// session are static, so one login is shared by all instances.
        /// </summary>
        ModifyRegistry myRegistry = new ModifyRegistry();
        private static user_auth auth = new user_auth();
        private static set_entry_result entry_result = new set_entry_result();
        private static string version;
        QuariZaSoap _wService = new QuariZaSoap();
        /// <summary>
        /// These strings are the registry value names that RegistryRead and RegistryWrite look up,
        /// not the values themselves.
        /// </summary>
        public String URL_key = "CRM_URL";
        public String USER_key = "CRM_USER";
        public String PASS_key = "CRM_PASS";
        public String LANG_key = "CRM_LANG";
        public String SNYC_Key = "CRM_SYNC";
        public String IMAGE_Format = "JPG";
        public String file_NName = "dName";
        public String DATE_Key="CRM_DATE_UPDATED";
        public static String session;

        public bool RegistryWrite(String KeyName, String Value)
        {
            // The old value is deleted before the write. The result of the delete is ignored, so a
            // key that does not exist yet does not stop the write.
            RegistryDelete(KeyName);
            return myRegistry.Write(KeyName, Value);   
        }
        public String RegistryRead(String KeyName)
        {
            return myRegistry.Read(KeyName);
        }

        public bool RegistryDelete(String KeyName)
        {
            return myRegistry.DeleteKey(KeyName);
        }
        
        /// <summary>
        /// Hashes the UTF-8 bytes of the password with MD5 and returns 32 lowercase hex characters.
        /// Login, LoginTest, ContactByEmail and Search all send this form rather than the plain
        /// text.
        /// </summary>
        public string HashPassword(String sPASSWORD)
        {

            //  Instantiate a new UTF8 encoder
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();

            //  UTF encode the password converting the password into a byte array.
            byte[] HashBytes = UTF8.GetBytes(sPASSWORD);

            //  Declare an MD5 Cyrpto Service Provider.
            System.Security.Cryptography.MD5CryptoServiceProvider MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            //  Hash the byte array into an array of bytes.
            byte[] EncryptedBytes = MD5.ComputeHash(HashBytes);

            return HexEncode(EncryptedBytes);

        }
        /// <summary>
        /// Turns each byte into two lowercase hex digits, high nibble first. For example, 0xA7
        /// gives (0xA7 &amp; 0xF0) &gt;&gt; 4 = 10, which is 'a', then 0xA7 &amp; 0x0F = 7, which
        /// is '7', so "a7".
        /// </summary>
        public String HexEncode(byte[] aby)
        {
            string lookup = "0123456789abcdef";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int ix = 0; ix < aby.Length; ++ix)
            {
                sb.Append(lookup[(aby[ix] & 0xf0) >> 4]);
                sb.Append(lookup[aby[ix] & 0x0f]);
            }
            return sb.ToString();
        }

        public CRM_Service.QuariZaSoap wService
        {
            get
            {
                // The URL is rebuilt from the registry on every get, so a changed CRM_URL takes
                // effect on the next call. The stored value must end with a slash for "soap.asmx"
                // to join correctly.
                _wService.Url = RegistryRead(URL_key) + "soap.asmx";
                return _wService;
            }
            set
            {
                _wService = value;
            }
        }
        /// <summary>
        /// Checks credentials that have not been saved yet, on a separate service instance built
        /// from the given URL. It leaves the static auth and session fields unchanged, and any
        /// exception or non-"Success" reply gives false.
        /// </summary>
        public bool LoginTest(String UserName, String Password, String URL)
        {
            try
            {

                QuariZaSoap service= new QuariZaSoap();
                service.Url = URL + "soap.asmx?wsdl";
                // The version is fetched first, so an unreachable server throws here and the outer
                // catch returns false before any login is tried.
                String server_version = service.get_server_version();
                try
                {
                    String res = service.create_session(UserName,HashPassword(Password));
                    if (res == "Success")
                    {
                        user_auth auth = new user_auth();
                        auth.password = HashPassword(Password);
                        auth.user_name = UserName;
                        auth.version = server_version;
                        service.login(auth, "Outlook");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }

        }
        public bool Login()
        {
            try
            {
                // The stored version is sent in auth for the login call.
                version = wService.get_server_version();

                String user_name = RegistryRead(USER_key);
                String password = HashPassword(RegistryRead(PASS_key));
                String resStr = wService.create_session(user_name, password);

                if (resStr == "Success")
                {
                    auth.password = password;
                    auth.user_name = user_name;
                    auth.version = version;
                    entry_result = wService.login(auth, "Outlook");

                    // Every later session-based call depends on this id. When login fails, the
                    // previous session value is kept.
                    session = entry_result.id;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A null or empty session returns false without calling the server. Otherwise the server
        /// must answer seamless_login with exactly 1, and any exception also counts as not logged
        /// in.
        /// </summary>
        public bool IsLoged()
        {
            try
            {
                if (session == "" || session == null)
                {
                    return false;
                }
                else
                {
                if (wService.seamless_login(session) == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Sends the stored credentials instead of the session, so it works without calling Login
        /// first.
        /// </summary>
        public contact_detail[] ContactByEmail(String Email)
        {
            String user_name = RegistryRead(USER_key);
            String password = HashPassword(RegistryRead(PASS_key));
            return wService.contact_by_email(user_name, password, Email);

        }

        public contact_detail[] Search(String name)
        {
            String user_name = RegistryRead(USER_key);
            String password = HashPassword(RegistryRead(PASS_key));
            return wService.search(user_name, password, name);
        }

        /// <summary>
        /// Uses the static session, which is null until Login has succeeded.
        /// </summary>
        public set_entry_result set_entry(string module_name, name_value[] name_value_list)
        {

            return wService.set_entry(session, module_name, name_value_list);
        }

        public set_relationship_list_result set_relationships(set_relationship_value[] set_relationship_list)
        {
            return wService.set_relationships(session, set_relationship_list);
        }

        public set_entry_result set_note_attachment(note_attachment note_attachment)
        {
            return wService.set_note_attachment(session, note_attachment);
        }


        public get_entry_list_result get_entry_list(string module_name, string query, string order_by, int offset, string[] select_fields, int max_results, int deleted)
        {

            return wService.get_entry_list(session, module_name, query, order_by, offset, select_fields, max_results, deleted);
        }

        public get_relationships_result get_relationships(string module_name, string related_module, string related_module_query, int deleted)
        {
            // Makes two service calls: it first asks for the current user id for this session,
            // then requests that user's relationships.
            return wService.get_relationships(session, module_name, wService.get_user_id(session), related_module, related_module_query, deleted);
        }
        public get_entry_result get_entries(string module_name, string[] ids, string[] select_fields)
        {
            return wService.get_entries(session, module_name, ids, select_fields);
        }

        #region CAPTURE
        /// <summary>
        /// Scans every open shell window and keeps the URL of the last Internet Explorer window
        /// that holds an HTML document. It then saves that page as MHTML to test.mht in
        /// ApplicationData, overwriting any earlier file. The argument is not used.
        /// </summary>
        public bool SaveWorkMht(string SfileName)
        {
            try
            {
                string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                string fileUrl = null;

                SHDocVw.ShellWindows shellWindows = new SHDocVw.ShellWindows();
                foreach (SHDocVw.InternetExplorer ie in shellWindows)
                {
                    // Compared in lowercase, so "IEXPLORE.EXE" also matches; Explorer folder
                    // windows are skipped.
                    string filename = System.IO.Path.GetFileNameWithoutExtension(ie.FullName).ToLower();//ignorecase

                    if (filename.Equals("iexplore") && ie.Document is mshtml.IHTMLDocument2)
                    {
                        mshtml.IHTMLDocument2 htmldoc = ie.Document as mshtml.IHTMLDocument2;
                        fileUrl = htmldoc.url;
                    }
                }

                CDO.MessageClass msg = new CDO.MessageClass();
                msg.CreateMHTMLBody(fileUrl, CDO.CdoMHTMLFlags.cdoSuppressNone, "", "");

                ADODB.Stream stream = msg.GetStream();
                stream.SaveToFile(folder + @"/test.mht", ADODB.SaveOptionsEnum.adSaveCreateOverWrite);
                stream.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any error is shown to the user and turned into a false result.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Picks the output type from the registry value stored under the name "JPG" and returns
        /// the full path of the file. Only mode 1 actually captures the screen; other modes return
        /// the image path without writing anything.
        /// </summary>
        public string fotocek(int mode)
        {
            try
            {
                ScreenCapture sc = new ScreenCapture();


                string temp_file = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                String img = RegistryRead(IMAGE_Format);
                System.Drawing.Imaging.ImageFormat format = null;
                if (img == "mht")
                {
                    // For "mht" the page is saved through SaveWorkMht, and the method returns null
                    // if that save fails.
                    temp_file = SaveWorkMht(temp_file) ? temp_file + @"/test.mht" : null;
                }
                else
                {
                    if (img == "jpeg")
                    {
                        format = System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    else if (img == "bmp")
                    {
                        format = System.Drawing.Imaging.ImageFormat.Bmp;
                    }
                    else if (img == "gif")
                    {
                        format = System.Drawing.Imaging.ImageFormat.Gif;
                    }
                    else
                    {
                        // Any unrecognised value, including a missing one, falls back to JPEG.
                        format = System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    // The extension follows the chosen format. A "jpeg" value gives
                    // "tempPictureCrm.jpg", and so does the default.
                    temp_file += @"/tempPictureCrm." + (img == "bmp" || img == "gif" ? img : "jpg");

                    if (mode == 1)
                    {
                        sc.CaptureScreenToFile(temp_file, format);
                    }
                }

                return temp_file;
            }
            catch (Exception ex)
            {
                // Two message boxes are shown, a fixed one and then the exception text, before
                // returning null.
                System.Windows.Forms.MessageBox.Show("Belge Kaydedilemedi,Lütfen Tekrar Deneyiniz");
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return null;
            }
        }

        #endregion


    }
}
