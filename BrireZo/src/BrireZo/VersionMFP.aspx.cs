/*
 * Code-behind for the MFP version page, which lets the user return to the details page, open
 * preferences, or log off. Page_Init disables caching. Page_Load first checks that the session is
 * still alive, then applies the session culture and sets the two navigation targets. Each
 * control's PreRender handler fills its text or image from a resource keyed by the control's ID.
 * Log-off removes the per-session temp folder under an impersonated identity, abandons the session
 * and goes back to the login page.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using DorlaRix;
using PSWShareResourceManagement;
using CalteNor;

namespace BrireZo
{
    public partial class VersionMFP : Page
    {
        /// <summary>
        /// These targets are assigned in Page_Load. ASP.NET raises postback click events after
        /// Load, so the click handlers always see them filled in.
        /// </summary>
        private string strBackNavigationURL_ = string.Empty;
        private string strPreferenceNavigationURL_ = string.Empty;

        Authenticator authenticator = new Authenticator();

        /// <summary>
        /// Returns the ResourceAssistant stored in session. When the entry is missing or of another
        /// type, it returns a new instance that is not stored, so the next call creates another
        /// one.
        /// </summary>
        private ResourceAssistant ResourceAssistant
        {
            get {
                Object resObj = Session["_ResourceAsstnt"];

                if ((resObj == null) || (!(resObj is ResourceAssistant)))
                {
                    ResourceAssistant resAssist = new ResourceAssistant();
                    return resAssist;
                }

                return (ResourceAssistant)resObj;
            }
        }

        /// <summary>
        /// Returns an empty string when the session has no culture name stored as a string.
        /// </summary>
        private string CurrentCultureName
        {
            get {
                Object resObj = Session["_CurrCultureName"];

                if ((resObj == null) || (!(resObj is String)))
                    return String.Empty;

                return resObj.ToString();
            }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            /* Capture all errors */
            try {
                // Marks the response as non-cacheable and already expired, so the browser reloads
                // the page on each visit instead of showing a stale copy.
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                Response.Cache.SetExpires(DateTime.Now.AddDays(-1));
            } catch (Exception) { }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = "PSW Share MFP UI - Version";

            // Runs before the culture is set, so an expired session is redirected before any
            // resource lookup.
            CheckSession();
            
            ResourceAssistant.SetCulture(CurrentCultureName);
            strPreferenceNavigationURL_ = "~/PreferencesMFP.aspx";
            strBackNavigationURL_ = "~/DetailsMFP.aspx";
        }

        public void CheckSession()
        {
            try
            {
                // An empty or missing _BrowserType entry is treated as an ended session.
                // Error_code is read by the Error page's default-message path to pick the text it
                // shows.
                if (Session["_BrowserType"] == null || Session["_BrowserType"].ToString() == "")
                {
                    Session["Error_code"] = "RES_STR_MSG_SESSION_END";
                    // Redirect ends the response with a ThreadAbortException, which is rethrown
                    // below so the general catch does not swallow it.
                    Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
                    }
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch
            {
            }
        }   
        
        private String GetResourceString(string resourceKey)
        {
            String resStr = String.Empty;

            try
            {
                // Any lookup failure yields an empty string, so a missing key leaves the control
                // blank instead of breaking the page.
                resStr = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (Exception)
            {
                resStr = String.Empty;
            }

            return resStr;
        }

        private void DisplayError(Exception ex)
        {
            try
            {
                // The exception argument is not passed along. The Error page looks for the error
                // itself in Session["_LastError"] or Context.Error.
                Server.Transfer("~/Error.aspx");
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch { }
        }

        protected void OKSelect_Click(Object sender, ImageClickEventArgs e)
        {
            try
            {
                // Passing false clears the form and query-string collections for the target page.
                // Transfer aborts the thread, and that abort is rethrown.
                Server.Transfer(strBackNavigationURL_, false);
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch (Exception) { }
        }

        protected void PreferenceSelect_Click(Object sender, ImageClickEventArgs e)
        {
            try
            {
                Server.Transfer(strPreferenceNavigationURL_, false);
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch (Exception) { }
        }

        protected void Control_PreRender(object sender, EventArgs e)
        {
            try
            {
                Type controlType = sender.GetType();

                // Types are compared exactly, so a subclass of Label, ImageButton or Image matches
                // no branch and is left unchanged.
                if (controlType == typeof(Label))
                {
                    Label senderLabel = (Label)sender;
                    senderLabel.Text = GetResourceString(senderLabel.ID);
                }
                else if (controlType == typeof(ImageButton))
                {
                    ImageButton senderButton = (ImageButton)sender;
                    senderButton.ImageUrl = GetResourceString(senderButton.ID);
                }
                else if (controlType == typeof(Image))
                {
                    Image senderImage = (Image)sender;
                    senderImage.ImageUrl = GetResourceString(senderImage.ID);
                }
            }
            catch (Exception)
            {
            }
        }
        
        protected void VersionSelect_Click(Object sender, ImageClickEventArgs e)
        {
        }
        protected void LogoffSelect_Click(Object sender, ImageClickEventArgs e)
        {
            // Builds the folder path from the application's physical path, a temp subfolder and
            // the current session ID, so each session has its own folder.
            string tempFilePath = Server.MapPath("") + "\\temp\\" + Session.SessionID;
                      
            try
            {
                //Impersonate the logged on user
                if (authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]))
                {                                    
                    // The recursive delete runs as the impersonated user, and Undo in finally
                    // restores the identity even when the delete throws. All failures are
                    // swallowed so log-off still completes.
                    try
                    {
                        //Delete folder
                        if (Directory.Exists(tempFilePath))
                        {
                            Directory.Delete(tempFilePath, true);
                        }                                       
                    }
                    finally
                    {
                        authenticator.Undo();
                    }
                }
            }
            catch (Exception)
            {
            }
            // Abandon and redirect run after the cleanup attempt whatever its outcome. The false
            // argument lets the request finish normally instead of aborting the thread.
            Session.Abandon();                                       
            Response.Redirect("~/LoginMFP.aspx", false);
        }
    }
}
