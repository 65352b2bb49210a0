// Part of the PSW Share Proxy Service stand-in: the share root folder as the proxy's folder/file XML,
// with the attribute orders the MFP client reads by position (shared/notes/proxy-service.md, section 2).
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using CalteNor;
using Mono.Unix;

namespace PSWShareProxyService
{
    public class ShareTree
    {
        const string ThumbNailFolderSuffix = "$#";
        public readonly string RootPath;

        public ShareTree(string rootPath)
        {
            RootPath = rootPath.TrimEnd('/');
        }

        /// <summary>The folder with the given ID, its sub folders down to the given depth, and optionally its files.</summary>
        public string Folder(int folderID, string user, int depth, bool withFiles)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(FolderElement(doc, Find(folderID), user, depth, withFiles));
            return doc.OuterXml;
        }

        public string FileProperties(int folderID, string fileName, string user)
        {
            DirectoryInfo dir = Find(folderID);
            XmlDocument doc = new XmlDocument();
            XmlElement folder = (XmlElement)doc.AppendChild(FolderElement(doc, dir, user, 0, false));
            foreach (FileInfo pdf in Pdfs(dir))
                if (string.Compare(Path.GetFileNameWithoutExtension(pdf.Name), fileName, true) == 0)
                {
                    folder.AppendChild(FileElement(doc, pdf, folderID));
                    return doc.OuterXml;
                }
            throw new PSWSFatalException("File " + fileName + " not found in folder " + folderID);
        }

        public string CreateSubFolder(int parentID, string name, string user)
        {
            DirectoryInfo parent = Find(parentID);
            if (name.Trim().Length == 0 || name.IndexOfAny(new char[] { '/', '\\' }) >= 0 || name.EndsWith(ThumbNailFolderSuffix) || name.StartsWith("."))
                throw new PSWSFatalException("Invalid folder name " + name);
            if (!CanModify(parent))
                throw new PSWSFatalException("No permission to create a folder in " + parent.Name);
            DirectoryInfo created = parent.CreateSubdirectory(name);
            XmlDocument doc = new XmlDocument();
            XmlElement folder = (XmlElement)doc.AppendChild(FolderElement(doc, parent, user, 0, false));
            folder.AppendChild(FolderElement(doc, created, user, 0, false));
            return doc.OuterXml;
        }

        DirectoryInfo Find(int folderID)
        {
            DirectoryInfo found = Find(new DirectoryInfo(RootPath), folderID);
            if (found == null)
                throw new PSWSFatalException("Folder " + folderID + " not found");
            return found;
        }

        DirectoryInfo Find(DirectoryInfo dir, int folderID)
        {
            if (FolderID(dir) == folderID)
                return dir;
            foreach (DirectoryInfo sub in SubFolders(dir))
            {
                DirectoryInfo found = Find(sub, folderID);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Stable IDs: the root is 1; others hash their path, avoiding 0 and the restricted IDs 3-6.</summary>
        int FolderID(DirectoryInfo dir)
        {
            string path = dir.FullName.TrimEnd('/');
            return path == RootPath ? 1 : StableID(path.Substring(RootPath.Length));
        }

        static int StableID(string key)
        {
            uint hash = 2166136261;
            foreach (char c in key)
                hash = (hash ^ c) * 16777619;
            int id = (int)(hash & 0x7FFFFFFF);
            return id < 7 ? id + 7 : id;
        }

        static DirectoryInfo[] SubFolders(DirectoryInfo dir)
        {
            DirectoryInfo[] subs = Array.FindAll(dir.GetDirectories(), d => !d.Name.EndsWith(ThumbNailFolderSuffix) && !d.Name.StartsWith("."));
            Array.Sort(subs, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            return subs;
        }

        static FileInfo[] Pdfs(DirectoryInfo dir)
        {
            FileInfo[] pdfs = Array.FindAll(dir.GetFiles(), f => f.Extension == ".pdf");
            Array.Sort(pdfs, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            return pdfs;
        }

        /// <summary>A folder whose owner may not write to it is one the user may not modify.</summary>
        static bool CanModify(DirectoryInfo dir)
        {
            return (new UnixDirectoryInfo(dir.FullName).FileAccessPermissions & FileAccessPermissions.UserWrite) != 0;
        }

        static string Date(DateTime value)
        {
            return value.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        XmlElement FolderElement(XmlDocument doc, DirectoryInfo dir, string user, int depth, bool withFiles)
        {
            int folderID = FolderID(dir);
            int parentID = folderID == 1 ? 0 : FolderID(dir.Parent);   // the root's parent is 0
            DirectoryInfo[] subs = SubFolders(dir);
            FileInfo[] pdfs = Pdfs(dir);
            bool canModify = CanModify(dir);

            XmlElement folder = doc.CreateElement("folder");
            folder.SetAttribute("space", "");
            folder.SetAttribute("folderID", folderID.ToString());
            folder.SetAttribute("folderName", dir.Name);
            // the default folder is the share's first sub folder, the folder the MFP client opens first
            bool isDefault = parentID == 1 && SubFolders(dir.Parent)[0].FullName == dir.FullName;
            folder.SetAttribute("defaultFolder", isDefault ? "True" : "False");
            folder.SetAttribute("parentFolderID", parentID.ToString());
            folder.SetAttribute("shared", "False");
            folder.SetAttribute("totalFiles", pdfs.Length.ToString());
            folder.SetAttribute("path", dir.FullName);
            folder.SetAttribute("creationDateTime", Date(dir.CreationTime));
            folder.SetAttribute("childCount", subs.Length.ToString());
            folder.SetAttribute("display", "True");
            folder.SetAttribute("shareType", "0");
            folder.SetAttribute("isShareCreator", "False");
            folder.SetAttribute("active", "True");
            folder.SetAttribute("userFullName", user);
            folder.SetAttribute("userHasFullControl", "False");
            folder.SetAttribute("userCanModify", canModify ? "True" : "False");
            folder.SetAttribute("userCanRead", "True");
            folder.SetAttribute("inheritedFullControl", "False");
            folder.SetAttribute("inheritedModify", "False");
            folder.SetAttribute("inheritedRead", "False");
            folder.SetAttribute("relativePath", dir.FullName);

            if (depth > 0)
                foreach (DirectoryInfo sub in subs)
                    folder.AppendChild(FolderElement(doc, sub, user, depth - 1, withFiles));
            if (withFiles)
                foreach (FileInfo pdf in pdfs)
                    folder.AppendChild(FileElement(doc, pdf, folderID));
            return folder;
        }

        XmlElement FileElement(XmlDocument doc, FileInfo pdf, int folderID)
        {
            string name = Path.GetFileNameWithoutExtension(pdf.Name);
            string content = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(pdf.FullName));

            XmlElement file = doc.CreateElement("file");
            file.SetAttribute("name", name);
            file.SetAttribute("fileID", StableID(pdf.Name).ToString());
            file.SetAttribute("parentFolderID", folderID.ToString());
            file.SetAttribute("originalCreationDate", Date(pdf.CreationTime));
            file.SetAttribute("modifiedDate", Date(pdf.LastWriteTime));
            file.SetAttribute("originalAccessedDate", Date(pdf.LastAccessTime));
            file.SetAttribute("originalModifiedDate", Date(pdf.LastWriteTime));
            file.SetAttribute("originalFileName", pdf.Name);
            file.SetAttribute("originalFileExtension", "pdf");
            file.SetAttribute("fileSize", pdf.Length.ToString());
            file.SetAttribute("totalPages", Regex.Matches(content, @"/Type\s*/Page(?!s)").Count.ToString());
            file.SetAttribute("versionID", "");
            file.SetAttribute("totalVersions", "0");
            file.SetAttribute("pdfTitle", InfoText(content, "Title"));
            file.SetAttribute("pdfSubject", InfoText(content, "Subject"));
            file.SetAttribute("pdfAuthor", InfoText(content, "Author"));
            file.SetAttribute("pdfCreator", InfoText(content, "Creator"));
            file.SetAttribute("pdfProducer", InfoText(content, "Producer"));
            file.SetAttribute("pdfCreationDate", Date(InfoDate(content, "CreationDate", pdf.LastWriteTime)));
            file.SetAttribute("pdfModifiedDate", Date(InfoDate(content, "ModDate", pdf.LastWriteTime)));
            file.SetAttribute("pdfOptimized", "False");
            file.SetAttribute("pdfEncrypted", content.Contains("/Encrypt") ? "1" : "0");
            file.SetAttribute("pdfFileSize", pdf.Length.ToString());
            file.SetAttribute("pdfKeyword", InfoText(content, "Keywords"));
            file.SetAttribute("comment", "");
            file.SetAttribute("importance", "");
            file.SetAttribute("deadLine", "");
            file.SetAttribute("modificationProgress", "0");
            file.SetAttribute("active", "True");
            file.SetAttribute("deletionDate", "");
            file.SetAttribute("pdfAccessedDate", Date(pdf.LastAccessTime));
            file.SetAttribute("isOCR", "False");
            file.SetAttribute("isSigned", "False");
            file.SetAttribute("isTimeStamped", "False");
            file.SetAttribute("permissionType", "0");
            file.SetAttribute("parentFolderName", pdf.Directory.Name);
            file.SetAttribute("residingHost", Environment.MachineName);
            file.SetAttribute("parentFolderUNCPath", pdf.DirectoryName);

            XmlElement thumbNails = (XmlElement)file.AppendChild(doc.CreateElement("thumbNails"));
            DirectoryInfo pages = new DirectoryInfo(Path.Combine(pdf.DirectoryName, name + ThumbNailFolderSuffix));
            if (pages.Exists)
            {
                FileInfo[] images = pages.GetFiles();
                Array.Sort(images, (a, b) => string.CompareOrdinal(a.Name, b.Name));
                foreach (FileInfo image in images)
                {
                    XmlElement thumbNail = (XmlElement)thumbNails.AppendChild(doc.CreateElement("thumbNail"));
                    thumbNail.SetAttribute("fileName", image.Name);
                    thumbNail.SetAttribute("fileUNCPath", image.FullName);
                }
            }
            return file;
        }

        static string InfoText(string pdf, string key)
        {
            Match match = Regex.Match(pdf, "/" + key + @"\s*\(([^)]*)\)");
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        static DateTime InfoDate(string pdf, string key, DateTime otherwise)
        {
            Match match = Regex.Match(pdf, "/" + key + @"\s*\(D:(\d{14})");
            return match.Success ? DateTime.ParseExact(match.Groups[1].Value, "yyyyMMddHHmmss", null) : otherwise;
        }
    }
}
