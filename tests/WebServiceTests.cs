/*
 * Calls the web service's SOAP methods through Sites.Soap and checks the folder and file objects
 * parsed from the answers against the files under run/share. Folder turns a method's string result
 * into a FolderObject, Child finds a named subfolder, and Names sorts PDF names so comparisons do
 * not depend on order. Two tests stop the proxy through Sites.WithProxyStopped. One listens on the
 * proxy's port itself to send a reply in two pieces, and the other checks the exception answer and
 * the hourly log file. Tests that create folders use random names, since nothing removes those
 * folders.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DralaTia;
using Xunit;

namespace PSWShare.Tests
{
    /// <summary>The web service's jobs, called over SOAP on the running site, answered by the proxy stand-in from run/share.</summary>
    public class WebServiceTests
    {
        static FolderObject Folder(string method, string parameters)
        {
            // Parses the SOAP result string with the same parser and argument that Sites.FolderID
            // uses.
            return DralaTiaManager.GetFolderObjectFromXML(Sites.Soap(method, parameters), 7);
        }

        static FolderObject Child(FolderObject parent, string name)
        {
            return parent.GetFolderByName(name);
        }

        static int OfficeID()
        {
            return Sites.FolderID("Office");
        }

        static string Search(string criteria, bool subFolders, int folder, string name, string from, string to)
        {
            // Builds the SearchForFiles parameter elements in order. The values go in unescaped,
            // so they must hold no XML markup characters such as < or &.
            return "<searchCriteria>" + criteria + "</searchCriteria><includeSubFolders>" + (subFolders ? "true" : "false")
                + "</includeSubFolders><folderIndex>" + folder + "</folderIndex><fileName>" + name + "</fileName><modifiedFrom>"
                + from + "</modifiedFrom><modifiedTo>" + to + "</modifiedTo>";
        }

        static string[] Names(FolderObject folder)
        {
            string[] names = new string[folder.ThumbNailPDFCollection.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = folder.ThumbNailPDFCollection[i].PDFFileName;
            // Sorted so the assertions hold whatever order the service lists the files in.
            Array.Sort(names);
            return names;
        }

        [Fact]
        public void FolderMethodsBrowseTheShare()
        {
            FolderObject all = Folder("GetAllFolders", "");
            // The share root has ID 1, and its two subfolders come back in the order Library,
            // Office.
            Assert.Equal(1, all.FolderID);
            Assert.Equal(new[] { "Library", "Office" }, new[] { ((FolderObject)all.SubFolders[0]).FolderName, ((FolderObject)all.SubFolders[1]).FolderName });
            FolderObject office = Child(all, "Office");
            Assert.NotNull(Child(office, "Invoices"));

            Assert.Equal(office.FolderID, Child(Folder("GetFolderStructure", ""), "Office").FolderID);

            FolderObject byIndex = Folder("GetFolderByIndex", "<folderIndex>" + office.FolderID + "</folderIndex>");
            // Path is the folder's location on the server's disk, here under Sites.Share.
            Assert.Equal(Path.Combine(Sites.Share, "Office"), byIndex.Path);
            Assert.Equal(new[] { "Annual Report", "Welcome" }, Names(byIndex));

            FolderObject subFolders = Folder("GetSubFolders", "<parentFolderIndex>1</parentFolderIndex>");
            Assert.Equal(2, subFolders.SubFoldersCount);
            // GetSubFolders lists only one level: Office comes back with no subfolders counted,
            // although it contains Invoices.
            Assert.Equal(0, Child(subFolders, "Office").SubFoldersCount);
        }

        [Fact]
        public void FileListAndFilePropertiesDescribeThePdfs()
        {
            int library = Child(Folder("GetFolderStructure", ""), "Library").FolderID;
            FolderObject list = Folder("GetFileListForFolder", "<folderIndex>" + library + "</folderIndex>");
            Assert.Equal(12, list.FilesCount);
            Assert.Equal(0, list.SubFoldersCount);

            // The lower-case name still finds Annual Report, so the name match ignores case.
            FolderObject properties = Folder("GetFileProperties", "<fileName>annual report</fileName><parentFolderIndex>" + OfficeID() + "</parentFolderIndex>");
            Assert.Equal(1, properties.FilesCount);
            FileObject report = properties.GetFileByName("Annual Report");
            Assert.Equal(3, report.TotalPages);
            Assert.Equal(new DateTime(2007, 3, 1, 10, 0, 0), report.PDFCreationDate);
            Assert.Equal(3, report.ThumbNailPDF.ThumbNailImageCount);
            // ImageURL holds a path on this machine's disk, since File.Exists finds the file.
            Assert.True(File.Exists(report.ThumbNailPDF.GetThumbNailImageAt(2).ImageURL));
        }

        [Fact]
        public void SearchForFilesByNameAndByModifiedDates()
        {
            // The XML form of DateTime.MinValue, sent for the dates a name search does not use.
            const string none = "0001-01-01T00:00:00";
            int office = OfficeID();
            Assert.Equal(new[] { "Invoice 2008" }, Names(Folder("SearchForFiles", Search("ByName", true, office, "invoice", none, none))));
            // Without subfolders the search stays in Office itself, where no file name contains
            // invoice.
            Assert.Empty(Names(Folder("SearchForFiles", Search("ByName", false, office, "invoice", none, none))));
            Assert.Equal(new[] { "Annual Report", "Invoice 2008" },
                Names(Folder("SearchForFiles", Search("ByModifiedFromAndToDates", true, office, "", "2007-01-01T00:00:00", "2008-12-31T00:00:00"))));
        }

        [Fact]
        public void SearchForNewFilesFindsRecentPdfsAndRejectsANegativePeriod()
        {
            // A period of 5, searching the root and its subfolders, finds only Welcome.
            Assert.Equal(new[] { "Welcome" }, Names(Folder("SearchForNewFiles", "<includeSubFolders>true</includeSubFolders><folderIndex>1</folderIndex><newFilesPeriod>5</newFilesPeriod>")));

            XmlDocument error = new XmlDocument();
            // A negative period is not answered with a SOAP fault. It comes back as an exceptions
            // document in the method's string result.
            error.LoadXml(Sites.Soap("SearchForNewFiles", "<includeSubFolders>true</includeSubFolders><folderIndex>1</folderIndex><newFilesPeriod>-1</newFilesPeriod>"));
            Assert.Equal("exceptions", error.DocumentElement.Name);
            Assert.Contains("Invalid new files period", error.OuterXml);
        }

        [Fact]
        public void CreateSubFolderMakesTheDirectory()
        {
            string name = "Created " + Guid.NewGuid().ToString("N").Substring(0, 8);
            FolderObject answer = Folder("CreateSubFolder", "<subFolderName>" + name + "</subFolderName><parentFolderIndex>" + OfficeID() + "</parentFolderIndex>");

            Assert.Equal(name, Child(answer, name).FolderName);
            Assert.True(Directory.Exists(Path.Combine(Sites.Share, "Office", name)));
            // The new folder also shows up in a fresh GetAllFolders answer.
            Assert.NotNull(Child(Child(Folder("GetAllFolders", ""), "Office"), name));
        }

        [Fact]
        public void AReplyIsReadWholeWhenItsEndMarkerAndACharacterAreSplitBetweenReads()
        {
            const string reply = "<folder folderName=\"Café\" />";
            // The reply and its end marker as UTF-16 bytes. The 28 characters of the reply plus
            // the 7 of $#EOM#$ make 35 characters, which is 70 bytes.
            byte[] bytes = Encoding.Unicode.GetBytes(reply + "$#EOM#$");
            string answer = Sites.WithProxyStopped(() =>
            {
                // Takes the proxy's port 1503 while the proxy is stopped, so the site's next job
                // connects here.
                TcpListener proxy = new TcpListener(IPAddress.Loopback, 1503);
                proxy.Start();
                Task.Run(() =>
                {
                    using (TcpClient client = proxy.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string job = string.Empty;
                        byte[] buffer = new byte[4096];
                        // Reads the incoming job until its ^$] terminator arrives, and only then
                        // answers.
                        while (!job.Contains("^$]"))
                            job += Encoding.Unicode.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                        // 70 minus 5 leaves 65 bytes, which end after the first byte of M. The
                        // second write then carries M's other byte, then # and $.
                        int first = bytes.Length - 5;   // odd: the second read begins inside the "M" of "$#EOM#$"
                        stream.Write(bytes, 0, first);
                        // The pause lets the service read the first part on its own before the
                        // rest arrives.
                        Thread.Sleep(500);
                        stream.Write(bytes, first, bytes.Length - first);
                        Thread.Sleep(3000);   // a reader that missed the end waits for the close
                    }
                });
                try
                {
                    return Sites.Soap("GetFolderByIndex", "<folderIndex>1</folderIndex>");
                }
                finally
                {
                    // Frees the port before WithProxyStopped starts the proxy again on it.
                    proxy.Stop();
                }
            });
            // The answer is the reply alone, without the end marker.
            Assert.Equal(reply, answer);
        }

        [Fact]
        public void WithTheProxyDownMethodsAnswerExceptionsAndElbeVelLogsThem()
        {
            // The service logs to one file per hour, named from the current local time in
            // yyyyMMMdd_HH form.
            string log = "/tmp/PSWShare/logs/PSWSWebService" + DateTime.Now.ToString("yyyyMMMdd_HH") + ".xml";
            // Counts the entries before the call, so the check below needs exactly one new entry
            // rather than an empty log.
            int before = LoggedExceptions(log);
            XmlDocument answer = new XmlDocument();
            answer.LoadXml(Sites.WithProxyStopped(() => Sites.Soap("GetFolderByIndex", "<folderIndex>1</folderIndex>")));

            Assert.Equal("exceptions", answer.DocumentElement.Name);
            Assert.Contains("Proxy is down", answer.OuterXml);
            Assert.Empty(answer.GetElementsByTagName("StackTrace"));   // the log keeps them, the client gets none
            Assert.Equal(before + 1, LoggedExceptions(log));
        }

        static int LoggedExceptions(string log)
        {
            // A missing log file counts as no entries.
            if (!File.Exists(log))
                return 0;
            XmlDocument doc = new XmlDocument();
            doc.Load(log);
            return doc.DocumentElement.SelectNodes("ExceptionInformation").Count;
        }
    }
}
