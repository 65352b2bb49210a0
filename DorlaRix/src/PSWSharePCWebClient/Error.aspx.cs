using System;
using System.Web;
using System.Web.UI.WebControls;
using DorlaRix;

namespace PSWSharePCWebClient
{
    /// <summary>
    /// Error.aspx, where the PC client sends every error: NavError's page (culture, resources, and the close
    /// button that abandons the session and returns to Login.aspx, or closes a popup opened with action=close)
    /// showing the last error's message.
    /// </summary>
    public class Error : NavError
    {
        protected Label ErrCaptionLbl;
        protected Label ErrorMsgLbl;

        private static readonly string[] MessagePrefixes = { "File Properties: ", "Web Security: ", "File Viewer: ", "(PSWShare Web UI) " };

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Title = "PSW Share Web UI - Error";

            Exception lastError = Session["_LastError"] as Exception;
            if (lastError == null)
                return;
            if (lastError is HttpUnhandledException && lastError.InnerException != null)
                lastError = lastError.InnerException;   // what the page threw

            // the cause the PSW Share modules reported, if any, else the error itself
            Exception shown = lastError;
            // Each later match in the chain overwrites shown, so the innermost message tagged
            // "(PSWShare Web UI) " is the one displayed.
            for (Exception current = lastError; current != null; current = current.InnerException)
            {
                if (current.Message.Contains("(PSWShare Web UI) "))
                    shown = current;
            }

            string message = shown.Message;
            // Every prefix is removed wherever it occurs in the message, not only at its start.
            foreach (string prefix in MessagePrefixes)
                message = message.Replace(prefix, string.Empty);
            // The message can carry file names taken from URLs, so it is encoded before it reaches
            // the page.
            ErrorMsgLbl.Text = HttpUtility.HtmlEncode(message);
        }
    }
}
