// Stand-in for the "PSW Share Proxy Service", the Windows service that PSWShareWebService.JobManager
// talks to. It listens on TCP port 1503 and answers the eight jobs JobManager sends (101-108) from a
// real directory tree, the share root given as the only argument: folders are folders, *.pdf files are
// files and each PDF's page images (in the folder "<name>$#" beside it) are its thumbnails.
// Wire format: the request is UTF-16LE  $#NNN#$[$@/host/user/ticket@$][$^/param/param^$]
// and the reply is UTF-16LE XML followed by $#EOM#$ (see shared/notes/proxy-service.md).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CalteNor;
using Microsoft.ApplicationBlocks.ExceptionManagement;

namespace PSWShareProxyService
{
    public class Program
    {
        const int Port = 1503;
        const int ClientChunk = 2048;          // JobManager reads and decodes 2048-byte chunks
        const string EndOfMessage = "$#EOM#$";
        static readonly Regex JobPattern = new Regex(@"^\$#(\d{3})#\$\[\$@/(.*)@\$\]\[\$\^/(.*)\^\$\]", RegexOptions.Singleline);

        public static void Main(string[] args)
        {
            if (args.Length != 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: mono ProxyService.exe <share root folder>");
                Environment.Exit(2);
            }
            ShareTree share = new ShareTree(Path.GetFullPath(args[0]));
            TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Console.WriteLine("PSW Share Proxy Service stand-in: port " + Port + ", share " + share.RootPath);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(delegate { Serve(client, share); });
            }
        }

        static void Serve(TcpClient client, ShareTree share)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    string reply = Answer(ReadRequest(stream), share);
                    // keep the end-of-message token inside one of the client's read chunks
                    int padding = 0;
                    while ((Encoding.Unicode.GetByteCount(reply) + 2 * padding) % ClientChunk > ClientChunk - 2 * EndOfMessage.Length)
                        padding++;
                    byte[] data = Encoding.Unicode.GetBytes(reply + new string(' ', padding) + EndOfMessage);
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("connection failed: " + ex.Message);
            }
        }

        static string ReadRequest(Stream stream)
        {
            MemoryStream received = new MemoryStream();
            byte[] buffer = new byte[ClientChunk];
            string text = string.Empty;
            int length;
            while (!text.Contains("^$]") && (length = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                received.Write(buffer, 0, length);
                text = Encoding.Unicode.GetString(received.GetBuffer(), 0, (int)received.Length & ~1);
            }
            return text;
        }

        public static string Answer(string request, ShareTree share)
        {
            try
            {
                Match job = JobPattern.Match(request);
                if (!job.Success)
                    throw new PSWSFatalException("Malformed job request");

                string header = job.Groups[2].Value;
                int first = header.IndexOf('/'), last = header.LastIndexOf('/');
                string user = last > first ? header.Substring(first + 1, last - first - 1) : string.Empty;

                string parameters = job.Groups[3].Value;
                int slash = parameters.IndexOf('/');
                int index = int.Parse(slash < 0 ? parameters : parameters.Substring(0, slash));
                string text = slash < 0 ? string.Empty : parameters.Substring(slash + 1);

                Console.WriteLine("job " + job.Groups[1].Value + " user " + user + " params " + parameters);
                switch (int.Parse(job.Groups[1].Value))
                {
                    case 101:   // all folders
                    case 108:   // folder structure
                        return share.Folder(1, user, int.MaxValue, false);
                    case 102:   // folder by index
                    case 104:   // file list for folder
                        return share.Folder(index, user, 0, true);
                    case 103:   // file properties
                        return share.FileProperties(index, text, user);
                    case 105:   // sub folders
                        return share.Folder(index, user, 1, false);
                    case 106:   // all folders by index, with their files (for search)
                        return share.Folder(index, user, int.MaxValue, true);
                    case 107:   // create sub folder
                        return share.CreateSubFolder(index, text, user);
                    default:
                        throw new PSWSFatalException("Unknown job " + job.Groups[1].Value);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("job failed: " + ex.Message);
                return "<exceptions>" + ExceptionManager.SerializeToXml(new PSWSFatalException("(PSW Share Proxy Service) " + ex.Message, ex), null).InnerXml + "</exceptions>";
            }
        }
    }
}
