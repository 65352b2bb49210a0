using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Xunit;

// The sites share one proxy stand-in and one share, and some tests stop the proxy: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSWShare.Tests
{
    /// <summary>The running sites that start.sh brought up (http://localhost), the proxy stand-in and its share.</summary>
    public static class Sites
    {
        public static readonly string Root = FindRoot();
        public static readonly string Share = Path.Combine(Root, "run", "share");
        public const string User = "HOST\\alice";

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's directory until it reaches the one holding
            // PSWShare.sln. If there is none, the walk reaches null at the filesystem root, and
            // Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "PSWShare.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>Calls a method of the PSW Share web service over SOAP and returns its string result.</summary>
        public static string Soap(string method, string parameters)
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"http://tempuri.org/\"><sessionHost>127.0.0.1</sessionHost><sessionUser>" + System.Security.SecurityElement.Escape(User) + "</sessionUser>"
                + parameters + "</" + method + "></soap:Body></soap:Envelope>";
            using (WebClient client = new WebClient())
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                // The SOAPAction value is quoted and uses the same namespace as the body element.
                client.Headers["SOAPAction"] = "\"http://tempuri.org/" + method + "\"";
                byte[] answer = client.UploadData("http://localhost/PSWShareWebService/PSWShareWebService.asmx", Encoding.UTF8.GetBytes(envelope));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Encoding.UTF8.GetString(answer));
                // InnerText returns the result as plain text, so an XML document sent back as a
                // string arrives already unescaped. A reply without a method + "Result" element,
                // such as a SOAP fault, fails here.
                return doc.GetElementsByTagName(method + "Result")[0].InnerText;
            }
        }

        /// <summary>The ID the proxy gives a folder under the share root.</summary>
        public static int FolderID(string name)
        {
            return DralaTia.DralaTiaManager.GetFolderObjectFromXML(Soap("GetFolderStructure", ""), 7).GetFolderByName(name).FolderID;
        }

        /// <summary>Runs the work with the proxy stand-in stopped, and starts it again afterwards.</summary>
        public static T WithProxyStopped<T>(Func<T> work)
        {
            StopProxy();
            try
            {
                return work();
            }
            finally
            {
                StartProxy();
            }
        }

        /// <summary>Runs the work with the folder (made if missing) without write permission, then deletes it.</summary>
        public static void WithReadOnlyFolder(string folder, Action work)
        {
            Directory.CreateDirectory(folder);
            // Mode 555 keeps read and execute but removes write for everyone. WaitForExit ensures
            // the mode is set before the work runs.
            Process.Start("chmod", "555 \"" + folder + "\"").WaitForExit();
            try
            {
                work();
            }
            finally
            {
                // Write permission comes back first, because deleting the files inside needs write
                // access to the folder.
                Process.Start("chmod", "755 \"" + folder + "\"").WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        static void StopProxy()
        {
            string pidFile = Path.Combine(Root, "run", "proxy.pid");
            Process proxy = Process.GetProcessById(int.Parse(File.ReadAllText(pidFile).Trim()));
            proxy.Kill();
            // Waiting for the exit ensures the proxy is really gone before the work runs.
            proxy.WaitForExit();
        }

        /// <summary>Starts the proxy stand-in again the way start.sh does, in its own session so that it outlives the test run.</summary>
        static void StartProxy()
        {
            // $0, $1 and $2 bind to the three quoted arguments after the script: the executable,
            // the share and the log. exec replaces the shell with mono.
            ProcessStartInfo start = new ProcessStartInfo("setsid", "sh -c 'exec mono \"$0\" \"$1\" >> \"$2\" 2>&1' "
                + "\"" + Path.Combine(Root, "stubs/ProxyService/bin/Debug/net48/ProxyService.exe") + "\" \"" + Share + "\" \"" + Path.Combine(Root, "run/logs/proxy.log") + "\"");
            start.UseShellExecute = false;
            Process proxy = Process.Start(start);
            File.WriteAllText(Path.Combine(Root, "run", "proxy.pid"), proxy.Id.ToString());
            // Tries port 1503 up to 100 times, 100 ms apart, giving about ten seconds before
            // giving up.
            for (int i = 0; i < 100; i++)
            {
                try { new System.Net.Sockets.TcpClient("127.0.0.1", 1503).Close(); return; }
                catch (System.Net.Sockets.SocketException) { Thread.Sleep(100); }
            }
            throw new Exception("the proxy stand-in did not start");
        }
    }
}
