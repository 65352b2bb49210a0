/*
 * On every load, reads a fixed PDF path through WebClient and sends its bytes to the browser as a
 * downloadable attachment. It then ends the response, so no page markup follows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;

namespace BrireZo
{
    public partial class WebForm3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string destFilePath = @"C:\Swift3D.pdf";

            WebClient webClient = new WebClient();
            Byte[] pdfCont = webClient.DownloadData(destFilePath);
            if (pdfCont != null)
            {
                Response.ClearHeaders();
                Response.ContentType = "application/pdf";

                // The length header comes from the downloaded byte count.
                Response.AddHeader("content-length", pdfCont.Length.ToString());
                // Prompt user for what to do with file
                Response.AddHeader("content-disposition", "attachment; filename=fname.pdf");
                Response.BinaryWrite(pdfCont);

                // Ending the response here stops the rest of the page from rendering.
                Response.End();


            } 

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
        }
    }
}
