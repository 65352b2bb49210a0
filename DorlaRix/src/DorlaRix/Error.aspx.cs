/*
 * Shows the navigation error page. The culture is resolved from the session, the query string or
 * the thread, and is applied in InitializeCulture before the rest of the page lifecycle runs.
 * Page_Init makes the response uncacheable, and Page_Load reads the action query value into
 * isClosing_. Control_PreRender, used as a PreRender handler, fills control text, image URLs and
 * tooltips from resource keys that match the control IDs. The button either abandons the session
 * and returns to the login page or, in closing mode, writes script that closes the parent window.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Threading;
using System.Security.Principal;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using CalteNor;
using DralaTia;
using PSWShareResourceManagement;

namespace DorlaRix
{
	/// <summary>
	/// Summary description for NavError
	/// </summary>
	public class NavError: System.Web.UI.Page
	{
		/// <summary>
		/// Set during Page_Load, which runs before postback click events and PreRender, so
		/// CloseBtn_Click and Control_PreRender both see it for the same request.
		/// </summary>
		private bool isClosing_ = false;

		protected System.Web.UI.WebControls.Label WaitLbl;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Image KMLogo;
		protected System.Web.UI.WebControls.Image PSWSLogo;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label NavErrorMsgLbl1;
		protected System.Web.UI.WebControls.Label NavErrorMsgLbl2;
		protected System.Web.UI.WebControls.Label NavErrorMsgLbl3;
		protected System.Web.UI.WebControls.Label NavErrorMsgLbl4;
		protected System.Web.UI.WebControls.Button LoginSelect;

		#region Overriden Methods
		
		/// <summary>
		/// Get the current user culture
		/// </summary>
		private String CurrentCultureName
		{
			get
			{
				// A session value wins only when it is a String; anything else falls through to
				// the query string and then to the thread culture.
				Object currentCultureNameObj = Session["_CurrCultureName"];
				if (currentCultureNameObj == null ||
					(currentCultureNameObj != null && currentCultureNameObj.GetType() != typeof(String)))
				{
					String queryCulture = Request.QueryString["culture"];
					if (queryCulture == null || queryCulture == String.Empty)
					{
						// With no session value and no culture query value, the thread's existing
						// culture is used, so the culture stays as it was before this page ran.
						return System.Threading.Thread.CurrentThread.CurrentCulture.Name;
					}
					else
					{
						return queryCulture;
					}
				}
				else
				{
					return currentCultureNameObj.ToString();
				}
			}			
		}	

		/// <summary>
		/// Get a ResourceAssistant object from the session.  Create a ResourceAssitant object if one does not exist
		/// </summary>
		private ResourceAssistant ResourceAssistant
		{
			get
			{
				Object resourceObj = Session["_ResourceAsstnt"];
				if (resourceObj == null ||
					(resourceObj != null && resourceObj.GetType() != typeof(ResourceAssistant)))
				{
					// The new instance is not stored back in the session, so each access without a
					// stored one yields a separate object.
					ResourceAssistant resource = new ResourceAssistant();
					return resource;
				}
				else
				{
					return (ResourceAssistant)resourceObj;
				}
			}
		}

		/// <summary>
		/// Override InitializeCulture to set the culture used to view the page
		/// </summary>
		protected override void InitializeCulture()
		{
			try
			{
                ResourceAssistant.SetCulture(CurrentCultureName);
                // CreateSpecificCulture turns a neutral name such as "fr" into a specific culture
                // for formatting, while the UI culture takes the name as given; an unknown name
                // throws and is wrapped below.
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(CurrentCultureName);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(CurrentCultureName);
			}
			catch (Exception ex)
			{
				throw new PSWSFatalException("Failed to initialize culture", ex);
			}
			base.InitializeCulture();
		}
		#endregion


		#region Event Handlers

		protected void Page_Init(object sender, EventArgs e)
		{
			try
			{
				// Together with an expiry one day in the past and the no-cache header, this keeps
				// browsers and proxies from reusing a stored copy of the error page.
				Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
				Response.Cache.SetExpires(System.DateTime.Now.AddDays(-1));
				Response.CacheControl = "no-cache";
			}
			catch(Exception ex)
			{
				PSWSFatalException exLast = new PSWSFatalException("Error setting page cacheability and expiration time", ex);
				ExceptionManager.Publish(exLast);
				Session["_LastError"] = exLast;
				// Response.Redirect ends the current request here, so nothing after this line runs
				// for this request.
				Response.Redirect("~/Error.aspx" + "?" + "culture=" + CurrentCultureName);
			}
		}

		/// <summary>
		/// Page_Load() - Page load event for the navigation error page
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, EventArgs e)
		{
			try
			{
                this.Title = "PSW Share Web UI - Navigation Error";
				// Determine how this page was called
				if(Request.QueryString["action"] != null)
				{
					string action = Request.QueryString["action"];
					// Only the exact lowercase value "close" switches to closing mode; any other
					// action value, or none, leaves the normal login behaviour.
					if(action == "close")
					{
						isClosing_ = true;
					}
				}
			}
			catch (Exception ex)
			{
				throw new PSWSFatalException("Failed to display the navigation error page", ex);
			}
		}

		/// <summary>
		/// Get the resource string for a given resourceKey from the session variable "ResourceAssistant"
		/// </summary>
		/// <param name="resourceKey">Key for the resource string.</param>
		/// <returns></returns>
		private String GetResourceString(String resourceKey)
		{
			String resourceVal = String.Empty;
			try
			{
				resourceVal = ResourceAssistant.GetResourceValue(resourceKey);
			}
			catch (Exception ex)
			{
				resourceVal = String.Empty;
				throw new PSWSFatalException("Failed to get the resource string", ex);
			}
			return resourceVal;
		}

		/// <summary>
		/// Control_Prerender() - Set text properties to the resource strings
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Control_PreRender(Object sender, EventArgs e)
		{
			try
			{
				// Matching uses the exact runtime type, so a subclass of Label, Button and so on
				// gets no resource text from here.
				System.Type curType = sender.GetType();
				if (curType == typeof(Label))
				{
					Label sourceLabel = (Label)sender;
					// The control ID is the resource key, so a label with ID NavErrorMsgLbl1 shows
					// the value stored under "NavErrorMsgLbl1".
					sourceLabel.Text = GetResourceString(sourceLabel.ID);
				}
				else if (curType == typeof(ImageButton))
				{
					ImageButton imgBtn = (ImageButton)sender;
					imgBtn.ImageUrl = GetResourceString(imgBtn.ID);
				}
				else if (curType == typeof(Image))
				{
					Image img = (Image)sender;
					// The two logo images keep the URL set on them and only receive a tooltip from
					// the key "ToolTip" plus their ID.
					if ((img != KMLogo) && (img != PSWSLogo))
					{
						img.ImageUrl = GetResourceString(img.ID);
					}
					img.ToolTip = GetResourceString("ToolTip" + img.ID);
				}
				else if (curType == typeof(CheckBox))
				{
					CheckBox sourceCheckBox = (CheckBox)sender;
					sourceCheckBox.Text = GetResourceString(sourceCheckBox.ID);
				}
				else if (curType == typeof(RadioButton))
				{
					RadioButton sourceRadioButton = (RadioButton)sender;
					sourceRadioButton.Text = GetResourceString(sourceRadioButton.ID);
				}
				else if (curType == typeof(HyperLink))
				{
					HyperLink sourceLink = (HyperLink)sender;
					sourceLink.ImageUrl = GetResourceString(sourceLink.ID);
				}
                else if (curType == typeof(Button))
                {
                    Button sourceButton = sender as Button;
                    // In closing mode the button's own ID is ignored and the OKSelect and
                    // ToolTipOKSelect keys are used, so the same button shows the label for
                    // closing the window.
                    if (!isClosing_)
                    {
                        sourceButton.Text = GetResourceString(sourceButton.ID);
                        sourceButton.ToolTip = GetResourceString("ToolTip" + sourceButton.ID);
                    }
                    else {
                        sourceButton.Text = GetResourceString("OKSelect");
                        sourceButton.ToolTip = GetResourceString("ToolTipOKSelect");

                    }
                }
			}
			catch (Exception ex)
			{
				throw new PSWSFatalException("Failed to render control", ex);
			}
		}
        /// <summary>
        /// Handle the close button click event.  This closes the current window if the page was opened in popup mode or redirects user to the login page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CloseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isClosing_)
                {
                    // The navigation token is cleared before Abandon because the abandoned session
                    // stays readable until the end of the request.
                    Session["_NavCurrentPage"] = null;
                    Session.Abandon();
                    // Redirect ends the request by raising ThreadAbortException, which is rethrown
                    // below so the redirect completes instead of being swallowed by the empty
                    // catch.
                    Response.Redirect("~/Login.aspx" + "?" + "culture=" + CurrentCultureName);
                }
                else
                {
                    // Writing the script ends the click handling without a redirect; the script
                    // runs when the browser renders the response.
                    String scriptStr = "<script language='javascript'>window.parent.close();</script>";
                    Response.Write(scriptStr);
                }
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch
            {
            }
        }

		/// <summary>
        /// Check that the page navigation is valid for this page; if not redirect to the error page
        /// </summary>
        /// <param name="pageToken"></param>
        private void CheckPageNavigation(String pageToken)
        {
            try
            {
                // With no stored token the check passes, so a session that has not recorded a page
                // yet is never redirected.
                if (Session["_NavCurrentPage"] != null)
                {
                    if (Session["_NavCurrentPage"].ToString() != pageToken)
                    {
                        // The token is set to the error page before redirecting, so the error
                        // page's own check matches after the redirect.
                        SetPageNavigation("PSWS_Nav_NavError");
                        Response.Redirect("~/NavError.aspx" + "?" + "culture=" + CurrentCultureName);
                    }
                }
            }
            catch (Exception ex)
            {
                // ThreadAbortException is filtered out because the redirect above raises it on
                // purpose.
                if (ex.GetType() != typeof(System.Threading.ThreadAbortException))
                {
                    throw new PSWSFatalException("(PSWShare Web UI) Failed to log off", ex);
                }
            }
        }

        /// <summary>
        /// Set the page navigation to the current page
        /// </summary>
        /// <param name="pageToken"></param>
        private void SetPageNavigation(String pageToken)
        {
            try
            {
                // Resets the postback tracking to an empty state and a count of -1 each time a new
                // page token is recorded.
                Session["_PostBackState"] = "";
                Session["_PostBackCount"] = -1;
                Session["_NavCurrentPage"] = pageToken;              
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
		#endregion
	}
}
