/*
 * Handles application-wide events for the web client. Unhandled errors are published through
 * ExceptionManager and the user is sent to Error.aspx or NavError.aspx, with the choice depending
 * on the exception chain. Ending a session releases any stored Authenticator and deletes that
 * session's thumbnail folder. Pages call two static helpers to find the button that caused a
 * postback and to detect a browser refresh. The session keys _CurrCultureName, _LastError,
 * _NavCurrentPage and _InternalSessionID are shared with the page code-behinds that set and read
 * them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Principal;
using System.IO;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using CalteNor;

namespace DorlaRix
{
	/// <summary>
	/// Global.asax contains and manipulates the application level events of the web
	/// application.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		protected void Application_Start(Object sender, EventArgs e)
		{
			// Mono sets no synchronization context for a request, so the thumbnails' Windows Forms labels would install theirs
			// and the web service calls made later on the same thread would wait for it forever
			System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
		}

		protected void Application_End(Object sender, EventArgs e)
		{
		}
			 
		/// <summary>
		/// Every branch here either publishes and redirects, or does nothing and leaves ASP.NET's
		/// normal error handling in place; the handler itself never lets an exception escape other
		/// than a thread abort.
		/// </summary>
		protected void Application_Error(Object sender, EventArgs e)
		{
			try
			{
				System.Exception exception = Context.Error;
   
				if (exception != null) 
				{
					bool isBackButtonPressed = false;

					// A back-button error is recognised only by the base exception's exact type
					// and exact message text, so a subclass or reworded message takes the normal
					// error path.
					if (exception.GetBaseException().GetType() == typeof(PSWSFatalException) &&
						exception.GetBaseException().Message == "Back Button Pressed!")
					{
						isBackButtonPressed = true;
					}

					// The session culture wins if it is a non-empty string, otherwise the thread
					// culture is used; e.g. a session value "fr-FR" yields
					// "~/Error.aspx?culture=fr-FR".
					string culture = "en-US";
					object oCulture = Session["_CurrCultureName"];
					if (oCulture != null && oCulture.GetType() == typeof(string) && oCulture.ToString() != string.Empty)
					{
						culture = oCulture.ToString();
					}
					else
					{
						culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
					}
					
					if (isBackButtonPressed == false)
					{
						bool isSessionLost = false;
						// Handle Session Gone/Lost
						if (exception.GetType() == typeof(System.Web.HttpException))
						{
							// An HttpException with exactly this error code is treated as a lost
							// session: nothing is published and no redirect happens.
							if (( ((HttpException) exception).ErrorCode) == -2147467259)
							{
								isSessionLost = true;
							}
						}
						
						if (isSessionLost == false)
						{
							ExceptionManager.Publish(exception);
							Session["_LastError"] = exception;

							// If a Nav error - validate typed URL
							bool isNavError = false;
							// Walks the whole InnerException chain; if any message carries one of
							// these prefixes, _NavCurrentPage is left as it was instead of being
							// forced to the error token.
							Exception currException = exception;
							int exceptionLevel = 1;
							while (currException != null)
							{
								exceptionLevel++;
								if ((currException.Message != null && currException.Message.StartsWith("File Properties: ")) ||
									(currException.Message != null && currException.Message.StartsWith("Web Security: ")) ||
									(currException.Message != null && currException.Message.StartsWith("File Viewer: ")) )
								{
									isNavError = true;
									break;
								}

								currException = currException.InnerException;
							}
							if (isNavError == false)
							{
								Session["_NavCurrentPage"] = "PSWS_Nav_Error";
							}

							// Response.Redirect ends the response by raising ThreadAbortException,
							// which the first catch below rethrows so the redirect completes.
							Response.Redirect("~/Error.aspx?culture=" + culture);
						}
					}
					else
					{
						ExceptionManager.Publish(exception);
						Session["_NavCurrentPage"] = "PSWS_Nav_NavError";
						// Server.Transfer runs NavError.aspx inside the same request, so the
						// browser keeps the URL that failed.
						Server.Transfer("~/NavError.aspx?culture=" + culture);
					}
				}
			}
			catch (System.Threading.ThreadAbortException) { throw; }
			catch
			{
			}
		}

		/// <summary>
		/// Session start needs no setup; the session keys are created by the pages.
		/// </summary>
		protected void Session_Start(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Session is still readable here, so the stored authenticator and internal session id can
		/// be recovered; any failure is swallowed because there is no request to report it to.
		/// </summary>
		protected void Session_End(Object sender, EventArgs e)
		{
			try
			{
                if (Session["_Authenticator"] is Authenticator)
				{
					((Authenticator)Session["_Authenticator"]).Undo();
				}

				// Builds the same "Images\thmbTemp<id>" folder name the pages use, rooted at the
				// application path; with no id stored the bare "Images\thmbTemp" folder is the one
				// checked and deleted.
				string thumbnailTempDir = HttpRuntime.AppDomainAppPath + "Images\\thmbTemp" + InternalSessionID;
				if (Directory.Exists(thumbnailTempDir))
				{
					Directory.Delete(thumbnailTempDir, true);
				}
			}
			catch
			{
			}
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Returns the control that raised the postback, or null when none is found or any lookup
		/// throws.
		/// </summary>
		public static Control GetPostBackControl(Page page)
		{
			Control postBackControlInstance = null;

			try
			{
				// handle the Button control postbacks
				string controlName = page.Request.Params["__EVENTTARGET"];
				// __EVENTTARGET is filled by the __doPostBack script; plain submit buttons leave
				// it empty and instead post their own name as a form field.
				if (controlName != null && controlName != string.Empty)
				{
					postBackControlInstance = page.FindControl(controlName);
				}
				else
				{
					// handle the Image control postbacks
					string controlId = string.Empty;
					Control ctl = null;
					foreach (string formField in page.Request.Form)
					{
						// image buttons post their click coordinates as .x and .y
						if (formField.EndsWith(".x") || formField.EndsWith(".y"))
						{
							// An image button posts "name.x" and "name.y"; removing the last two
							// characters gives its name, e.g. "SearchBtn.x" becomes "SearchBtn".
							controlId = formField.Substring(0, formField.Length - 2);
							ctl = page.FindControl(controlId);
						}
						else
						{
							ctl = page.FindControl(formField);
						}

						// Only the first Button or ImageButton met in form-field order is
						// returned; other matched controls are skipped.
						if (ctl is System.Web.UI.WebControls.Button ||
							ctl is System.Web.UI.WebControls.ImageButton)
						{
							postBackControlInstance = ctl;
							break;
						}
					}
				}
			}
			catch
			{
				postBackControlInstance = null;
			}

			return postBackControlInstance;
		}

		public static bool IsPageRefreshed(Page page)
		{
			bool isPageRefreshed = false;
			try
			{
				string httpAccept = page.Request.Params["HTTP_ACCEPT"];
				if (httpAccept == "*/*")
				{
					isPageRefreshed = true;
				}
			}
			catch
			{
				// Something unexpected has happened - do not treat this as a page refresh
				return false;
			}

			return isPageRefreshed;
		}

		/// <summary>
		/// Read-only lookup: returns the stored string, or empty when it is missing or not a
		/// string, and never creates a new id.
		/// </summary>
		private string InternalSessionID
		{
			get
			{
				string internalSessionID = string.Empty;

				if (Session["_InternalSessionID"] != null)
				{
					object o = Session["_InternalSessionID"];
					if (o.GetType() == typeof(string))
					{
						internalSessionID = o.ToString();
					}
				}

				return internalSessionID;
			}
		}
	}
}
