using System;
using System.Web.UI;

namespace PSWSharePCWebClient
{
    /// <summary>
    /// FileOpener.aspx, where a thumbnail's PDF link (DralaTia's FileObject.FilePath) leads: it hands the request
    /// on to FileAuth.aspx, which asks for the user's password again and then streams the PDF.
    /// </summary>
    public class FileOpener : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the file name with ".pdf" appended is escaped, so a missing fileName still
            // yields ".pdf"; folderID, fileID and uiCulture pass through as given, and folderID
            // arrives as folderid.
            Response.Redirect("FileAuth.aspx?pdfFile=" + Uri.EscapeDataString(Request.QueryString["fileName"] + ".pdf")
                + "&folderid=" + Request.QueryString["folderID"] + "&fileID=" + Request.QueryString["fileID"]
                + "&uiCulture=" + Request.QueryString["uiCulture"]);
        }
    }
}
