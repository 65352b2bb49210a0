/*
 * Code-behind for a navigation error page. It picks a culture from the session, then from the
 * culture query parameter, then from the thread's culture, and applies it before controls are
 * built. During PreRender it fills labels, images, check boxes, radio buttons and links from
 * resource strings keyed by control ID. Closing ends the session and returns to the login page in
 * the same culture. Failures are rethrown as PSWSFatalException, except in the close handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PSWShareResourceManagement;
using CalteNor;

namespace DorlaRix
{
    public partial class NavError : System.Web.UI.Page
    {
        #region Properties
        /// <summary>
        /// The session value is used only when it is a string. Otherwise a missing or empty culture
        /// query parameter falls back to the current thread's culture name.
        /// </summary>
        private string CurrentCultureName
        {
            get
            {
                Object currentCultureName = Session["_CurrCultureName"];

                if (currentCultureName == null || currentCultureName.GetType() != typeof(string))
                {
                    string cultureFromQueryString = Request.QueryString["culture"];
                    if (cultureFromQueryString == null || cultureFromQueryString == string.Empty)
                        return System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                    else
                        return cultureFromQueryString;
                }

                else
                    return currentCultureName.ToString();
            }
        }

        /// <summary>
        /// Returns the session's ResourceAssistant when one of exactly that type is stored.
        /// Otherwise it returns a fresh instance that is not saved, so each such access yields a
        /// separate object.
        /// </summary>
        private ResourceAssistant ResourceAssistant
        {
            get
            {
                Object resource = Session["_ResourceAsstnt"];

                if (resource == null || (resource != null && resource.GetType() != typeof(ResourceAssistant)))
                {
                    ResourceAssistant retry_resource_assistant = new ResourceAssistant();
                    return retry_resource_assistant;
                }
                else
                {
                    return (ResourceAssistant)resource;
                }
            }
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Runs early in the page lifecycle, before controls read resources. Formatting uses a
        /// specific culture built from the name, while the UI culture uses the name as given. An
        /// unrecognized name fails here and surfaces as a fatal exception.
        /// </summary>
        protected override void InitializeCulture()
        {
            try
            {
                ResourceAssistant.SetCulture(CurrentCultureName);
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(CurrentCultureName);
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(CurrentCultureName);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to initialize culture", ex);
            }

            base.InitializeCulture();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Only the title is set here; control text comes from Control_PreRender.
                Title = "PSW Share Web UI - Navigation Error";    
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to display the navigation error page", ex);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Any lookup failure is turned into a fatal exception rather than returned as an empty
        /// string.
        /// </summary>
        private string GetResourceString(string resourceKey)
        {
            string resVal = string.Empty;
            try
            {
                resVal = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (Exception ex)
            {
                resVal = string.Empty;
                throw new PSWSFatalException("Failed to get the resource string", ex);
            }

            return resVal;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Wired to the controls' PreRender so values are set just before rendering. The type test
        /// is exact, so derived control types match no branch. Hyperlinks receive an image URL
        /// rather than text, and every branch uses the control ID as the resource key.
        /// </summary>
        protected void Control_PreRender(object sender, EventArgs e)
        {
            try
            {
                Type type = sender.GetType();

                if (type == typeof(Label))
                {
                    Label label = (Label)sender;
                    label.Text = GetResourceString(label.ID);
                }
                else if (type == typeof(ImageButton))
                {
                    ImageButton imageButton = (ImageButton)sender;

                    if (imageButton == LoginSelect)
                    {
                        imageButton.ImageUrl = GetResourceString(imageButton.ID);
                    }
                    else
                    {
                        imageButton.ImageUrl = GetResourceString(imageButton.ID);
                    }
                }
                else if (type == typeof(Image))
                {
                    Image image = (Image)sender;
                    image.ImageUrl = GetResourceString(image.ID);
                }
                else if (type == typeof(CheckBox))
                {
                    CheckBox checkBox = (CheckBox)sender;
                    checkBox.Text = GetResourceString(checkBox.ID);
                }
                else if (type == typeof(RadioButton))
                {
                    RadioButton radioButton = (RadioButton)sender;
                    radioButton.Text = GetResourceString(radioButton.ID);
                }
                else if (type == typeof(HyperLink))
                {
                    HyperLink hyperLink = (HyperLink)sender;
                    hyperLink.ImageUrl = GetResourceString(hyperLink.ID);
                }
            }
            catch (Exception exception)
            {
                throw new PSWSFatalException("Failed to render control", exception);
            }
        }

        /// <summary>
        /// Ends the session and redirects to the login page, carrying the culture in the query
        /// string because the abandoned session will no longer supply it.
        /// </summary>
        protected void CloseBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                Session.Abandon();
                // Response.Redirect ends the response by throwing ThreadAbortException, which is
                // rethrown so the redirect completes. Any other failure is ignored and the page
                // stays as it is.
                Response.Redirect("~/LoginMFP.aspx?culture=" + CurrentCultureName);
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch (Exception exception)
            {
            }
        }
        #endregion
    }
}
