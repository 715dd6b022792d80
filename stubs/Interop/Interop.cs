using System;
using System.Collections;
using System.IO;
using System.Net;

// Stand-in for Internet Explorer's SHDocVw: the windows opened in this process, with no browser behind them.
namespace SHDocVw
{
    public class ShellWindows : IEnumerable
    {
        internal static ArrayList windows = new ArrayList();

        public IEnumerator GetEnumerator()
        {
            return windows.GetEnumerator();
        }
    }

    public class InternetExplorer
    {
        public string FullName = "C:/Program Files/Internet Explorer/iexplore.exe";
        public object Document;

        public InternetExplorer()
        {
            ShellWindows.windows.Add(this);
        }

        public void Navigate(string URL)
        {
            mshtml.IHTMLDocument2 document = new mshtml.IHTMLDocument2();
            document.url = URL;
            Document = document;
        }
    }
}

// Stand-in for Internet Explorer's mshtml: the document of a loaded page.
namespace mshtml
{
    public class IHTMLDocument2
    {
        public string url;
    }
}

// Small working replacement of CDO's MHTML export: the page at a URL as one MHTML message.
namespace CDO
{
    public enum CdoMHTMLFlags
    {
        cdoSuppressNone = 0
    }

    public class MessageClass
    {
        private string message;

        public void CreateMHTMLBody(string URL, CdoMHTMLFlags Flags, string UserName, string Password)
        {
            string page = new WebClient().DownloadString(URL);
            string boundary = "----=_NextPart_" + Guid.NewGuid().ToString("N");
            message = "MIME-Version: 1.0\r\nContent-Type: multipart/related; type=\"text/html\"; boundary=\"" + boundary + "\"\r\n\r\n--" + boundary
                + "\r\nContent-Type: text/html; charset=\"utf-8\"\r\nContent-Transfer-Encoding: 8bit\r\nContent-Location: " + URL + "\r\n\r\n"
                + page + "\r\n--" + boundary + "--\r\n";
        }

        public ADODB.Stream GetStream()
        {
            return new ADODB.Stream(message);
        }
    }
}

// Small working replacement of ADODB's Stream: the text of a message, saved to a file.
namespace ADODB
{
    public enum SaveOptionsEnum
    {
        adSaveCreateNotExist = 1,
        adSaveCreateOverWrite = 2
    }

    public class Stream
    {
        private string text;

        internal Stream(string text)
        {
            this.text = text;
        }

        public void SaveToFile(string FileName, SaveOptionsEnum Options)
        {
            FileMode mode = Options == SaveOptionsEnum.adSaveCreateOverWrite ? FileMode.Create : FileMode.CreateNew;
            StreamWriter writer = new StreamWriter(new FileStream(FileName, mode));
            writer.Write(text);
            writer.Close();
        }
    }
}
