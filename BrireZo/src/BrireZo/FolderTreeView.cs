using System;
using System.Data;

namespace BrireZo
{
    /// <summary>
    /// Reads the folder tree out of the table PSWShareRequestBroker.GetAllFoldersDetails returns
    /// (columns folderID, folderName, parentFolderID, one row per folder).
    /// </summary>
    public class FolderTreeView
    {
        /// <summary>The folder IDs from the root down to the given folder, joined by "_": "1_12_34".</summary>
        public string getNodePathString(DataTable folders, int folderID)
        {
            // A folder that is not in the table yields just its own ID, and so does the root.
            string path = folderID.ToString();
            DataRow row = FindFolder(folders, folderID);
            // the root's parentFolderID is 0
            while (row != null && row["parentFolderID"].ToString() != "0")
            {
                // Parents are prepended as the loop climbs. Folder 34 under 12 under root 1 gives
                // "12_34", then "1_12_34", and stops at row 1, whose parent is 0.
                path = row["parentFolderID"] + "_" + path;
                row = FindFolder(folders, Convert.ToInt32(row["parentFolderID"]));
            }
            return path;
        }

        public string getFolderName(DataTable folders, int folderID)
        {
            DataRow row = FindFolder(folders, folderID);
            return row == null ? string.Empty : row["folderName"].ToString();
        }

        private DataRow FindFolder(DataTable folders, int folderID)
        {
            foreach (DataRow row in folders.Rows)
            {
                // The IDs are compared as text, so the match does not depend on the column's data
                // type.
                if (row["folderID"].ToString() == folderID.ToString())
                    return row;
            }
            // Null means "not found". getFolderName turns it into an empty name.
            return null;
        }
    }
}
