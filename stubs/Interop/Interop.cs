using System;
using System.Collections;
using System.IO;
using System.Net;

// Stand-in for Internet Explorer: the windows opened in this process, with no browser behind them.
namespace SHDocVw
{
    public class ShellWindows : ArrayList
    {
        internal static ArrayList windows = new ArrayList();

        public ShellWindows() : base(windows)
        {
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
            Document = new mshtml.IHTMLDocument2 { url = URL };
        }
    }
}

// Stand-in for Internet Explorer's document of a page.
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
        ADODB.Stream stream = new ADODB.Stream();

        public void CreateMHTMLBody(string URL, CdoMHTMLFlags Flags, string UserName, string Password)
        {
            string boundary = Guid.NewGuid().ToString();
            stream.text = "MIME-Version: 1.0\r\nContent-Type: multipart/related; boundary=\"" + boundary + "\"\r\n\r\n--" + boundary
                + "\r\nContent-Type: text/html\r\nContent-Location: " + URL + "\r\n\r\n" + new WebClient().DownloadString(URL) + "\r\n--" + boundary + "--\r\n";
        }

        public ADODB.Stream GetStream()
        {
            return stream;
        }
    }
}

// Small working replacement of ADODB's Stream: a message saved to a file.
namespace ADODB
{
    public enum SaveOptionsEnum
    {
        adSaveCreateOverWrite = 2
    }

    public class Stream
    {
        internal string text;

        public void SaveToFile(string FileName, SaveOptionsEnum Options)
        {
            File.WriteAllText(FileName, text);
        }

        public void Close()
        {
        }
    }
}
