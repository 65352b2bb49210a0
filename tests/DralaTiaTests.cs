/*
 * Unit tests for DralaTiaManager's folder XML parsing and the FolderObject searches, fed
 * hand-built XML. Tree always builds the same tree: Root (ID 1) holds the sub folder Invoices (ID
 * 2), whose one file has two thumbnails, plus two files of its own. One of those two is created
 * and modified when the class loads, so it counts as new. File IDs repeat across folders: Root's
 * Report and Invoices' file both have ID 1. Each test parses the tree afresh.
 */
using System;
using System.Xml;
using DralaTia;
using Xunit;

namespace PSWShare.Tests
{
    public class DralaTiaTests
    {
        /// <summary>
        /// Children are inserted as raw XML and the name without escaping. totalFiles and
        /// childCount are always 0, whatever the children.
        /// </summary>
        static string Folder(int id, int parent, string name, string children)
        {
            return "<folder space=\"\" folderID=\"" + id + "\" folderName=\"" + name + "\" defaultFolder=\"False\" parentFolderID=\"" + parent
                + "\" shared=\"False\" totalFiles=\"0\" path=\"/share/" + name + "\" creationDateTime=\"2026-01-02T15:04:05\" childCount=\"0\""
                + " active=\"True\" userFullName=\"HOST\\alice\">" + children + "</folder>";
        }

        /// <summary>
        /// Every file gets parentFolderID 0 and parentFolderUNCPath /share. Thumbnails are passed
        /// in as raw XML.
        /// </summary>
        static string File(long id, string name, string created, string modified, string thumbs)
        {
            return "<file name=\"" + name + "\" fileID=\"" + id + "\" parentFolderID=\"0\" pdfCreationDate=\"" + created
                + "\" pdfModifiedDate=\"" + modified + "\" pdfEncrypted=\"0\" parentFolderUNCPath=\"/share\"><thumbNails>" + thumbs + "</thumbNails></file>";
        }

        /// <summary>
        /// Set once when the class initialises, in the sortable yyyy-MM-ddTHH:mm:ss form the other
        /// dates use. This makes Fresh Notes created "now" for the new-file search.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("s");

        static string Tree()
        {
            return Folder(1, 0, "Root",
                Folder(2, 1, "Invoices",
                    File(1, "Invoice 2007", "2007-03-01T10:00:00", "2007-03-02T10:00:00",
                        "<thumbNail fileName=\"p1.png\" fileUNCPath=\"/share/Invoices/p1.png\"/><thumbNail fileName=\"p2.png\" fileUNCPath=\"/share/Invoices/p2.png\"/>"))
                + File(1, "Report", "2008-05-01T10:00:00", "2008-05-10T10:00:00", "")
                + File(2, "Fresh Notes", Today, Today, ""));
        }

        [Fact]
        public void FolderXmlDeserializesWithSubfoldersFilesAndThumbnails()
        {
            FolderObject root = DralaTiaManager.GetFolderObjectFromXML(Tree(), 7);

            Assert.Equal("Root", root.FolderName);
            Assert.Equal(2, root.FilesCount);
            // Looked up by folder ID: 2 is Invoices.
            FolderObject invoices = root.GetFolderByIndex(2);
            Assert.Equal("/share/Invoices", invoices.Path);
            FileObject invoice = invoices.GetFileByID(1);
            Assert.Equal("Invoice 2007", invoice.Name);
            Assert.Equal(2, invoice.ThumbNailPDF.ThumbNailImageCount);
            Assert.Equal("/share/Invoices/p2.png", invoice.ThumbNailPDF.GetThumbNailImageAt(1).ImageURL);
            // The lower-case name still finds "Fresh Notes", so the lookup is expected to ignore
            // case.
            Assert.True(root.GetFileByName("fresh notes").IsNewFile);
            // ID 1 in Root is Report, created long ago. Invoice 2007 shares that ID but lives in
            // the sub folder.
            Assert.False(root.GetFileByID(1).IsNewFile);
            Assert.StartsWith("http:/share/Invoice 2007.pdf?folderID=", invoice.FileURL);
        }

        [Fact]
        public void FileXmlHoldsTheFileInItsFolderWithTheFoldersCreationTime()
        {
            // File ID 2 in Root is Fresh Notes. The result is expected to wrap it in its folder
            // element.
            XmlElement folder = DralaTiaManager.GetFolderObjectFromXML(Tree(), 7).GetXMLForFile(2).DocumentElement;

            Assert.Equal("Fresh Notes", ((XmlElement)folder.SelectSingleNode("file")).GetAttribute("name"));
            // The folder keeps the fixed creation time written by the Folder helper.
            Assert.Equal(new DateTime(2026, 1, 2, 15, 4, 5), DateTime.Parse(folder.GetAttribute("creationDateTime")));
        }

        [Theory]
        [InlineData("folderID=\"2\"")]
        [InlineData("path=\"/share/Invoices\"")]
        [InlineData("active=\"True\"")]
        public void FolderWithoutAMandatoryAttributeIsRejected(string attribute)
        {
            // The leading space keeps other attributes that end in the same text. Replace removes
            // every occurrence, so active="True" leaves both folders. Assert.Throws needs exactly
            // System.Exception, not a subclass.
            string xml = Tree().Replace(" " + attribute, "");
            Assert.Throws<Exception>(() => DralaTiaManager.GetFolderObjectFromXML(xml, 7));
        }

        static string[] Found(XmlDocument result)
        {
            // Only the file elements directly under the result's root are read. Sorting makes the
            // order of search hits irrelevant.
            XmlNodeList files = result.DocumentElement.SelectNodes("file");
            string[] names = new string[files.Count];
            for (int i = 0; i < files.Count; i++)
                names[i] = ((XmlElement)files[i]).GetAttribute("name");
            Array.Sort(names);
            return names;
        }

        [Fact]
        public void SearchByNameLooksIntoSubfoldersOnlyWhenAsked()
        {
            FolderObject root = DralaTiaManager.GetFolderObjectFromXML(Tree(), 7);
            DateTime none = new DateTime();

            // With the flag true, the wildcard pattern reaches Invoice 2007 inside Invoices.
            Assert.Equal(new[] { "Invoice 2007" }, Found(root.SearchForFiles(SearchCriteria.ByName, true, 1, "inv*07", none, none)));
            // With the flag false, only Root's own files are searched, and neither contains
            // "invoice".
            Assert.Empty(Found(root.SearchForFiles(SearchCriteria.ByName, false, 1, "invoice", none, none)));
            // Both Root files contain an r, one of them as a capital R, so name matching is
            // expected to ignore case and match anywhere in the name.
            Assert.Equal(new[] { "Fresh Notes", "Report" }, Found(root.SearchForFiles(SearchCriteria.ByName, false, 1, "r", none, none)));
        }

        [Fact]
        public void SearchByModifiedDateRangeFindsOnlyFilesInsideIt()
        {
            FolderObject root = DralaTiaManager.GetFolderObjectFromXML(Tree(), 7);

            // The range covers the modified times of Invoice 2007 and Report but not Fresh Notes,
            // which was modified at load time.
            XmlDocument result = root.SearchForFiles(SearchCriteria.ByModifiedFromAndToDates, true, 1, "",
                new DateTime(2007, 1, 1), new DateTime(2008, 12, 31));
            Assert.Equal(new[] { "Invoice 2007", "Report" }, Found(result));

            // Report matches by name, but its modified time falls after this range, so combining
            // both criteria finds nothing.
            result = root.SearchForFiles(SearchCriteria.ByNameAndModifiedDates, true, 1, "report",
                new DateTime(2007, 1, 1), new DateTime(2007, 12, 31));
            Assert.Empty(Found(result));
        }

        [Fact]
        public void SearchForNewFilesFindsOnlyFilesCreatedWithinThePeriod()
        {
            FolderObject root = DralaTiaManager.GetFolderObjectFromXML(Tree(), 7);

            // Only Fresh Notes was created within the last few days; the other files were created
            // years before.
            Assert.Equal(new[] { "Fresh Notes" }, Found(root.SearchForNewFiles(true, 1, 3)));
        }
    }
}
