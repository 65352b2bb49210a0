/*
 * Code-behind for the login page. On the first request it validates web access through
 * PSWShareRequestBroker, resolves the culture, and redirects device browsers to a separate login
 * page. On a click it authenticates through Authenticator and fills the session with the identity,
 * user name, profile, internal session id and culture before redirecting to Details.aspx. Failures
 * are wrapped in PSWSFatalException, published, stored as _LastError, and routed to Error.aspx
 * after SetPageNavigation sets the navigation token. The PreRender handlers localise the controls
 * by using each control's ID as its resource key.
 */
using System;
using System.Configuration;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Security.Principal;
using DorlaRix;
using PSWShareResourceManagement;
using CalteNor;
using Microsoft.ApplicationBlocks.ExceptionManagement;


namespace PSWSharePCWebClient
{
	/// <summary>
	/// Login.aspx is the user-interface for logging into the PSWS
	/// application.
	/// </summary>
	public class Login : Page
	{
		/// <summary>
		/// Controls declared in the markup; the page framework assigns these fields by matching
		/// control IDs.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.WebControls.Label WaitLbl;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Image KMLogo;
		protected System.Web.UI.WebControls.Image PSWSLogo;
		protected System.Web.UI.WebControls.HiddenField pbCounter;
		protected System.Web.UI.WebControls.HiddenField cultureTB;
		protected System.Web.UI.WebControls.Image Image6;
		protected System.Web.UI.WebControls.Label LoginMsgLbl;
		protected System.Web.UI.WebControls.Label LanguageLbl;
		protected System.Web.UI.WebControls.DropDownList LanguageDL;
		protected System.Web.UI.WebControls.Label UserIDLbl;
		protected System.Web.UI.WebControls.TextBox UserIDText;
		protected System.Web.UI.WebControls.Label PasswordLbl;
		protected System.Web.UI.WebControls.TextBox PasswordText;
		protected System.Web.UI.WebControls.Image ErrorIcon;
		protected System.Web.UI.WebControls.Label ErrorLabel;
		protected System.Web.UI.WebControls.Button LoginSelect;
		protected System.Web.UI.WebControls.Image Image7;
		protected System.Web.UI.WebControls.Label CopyrightLbl;

		/// <summary>
		/// Supplies localised strings for GetResourceString; its culture is changed by Page_Load
		/// and the language list, and the same instance is stored in session as _ResourceAsstnt.
		/// </summary>
		ResourceAssistant resourceAssistant_ = new ResourceAssistant();
		/// <summary>
		/// Backing value for CurrentCultureName; the getter overwrites it from the session whenever
		/// a session culture exists.
		/// </summary>
		string currentCultureName_ = "";

		protected void Page_Init(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Order matters: the refresh check runs before anything else, access is validated before
		/// any redirect, and the culture is applied before the PreRender handlers read resources.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			try
			{
				cultureTB.Value = CurrentCultureName;
				CheckRefresh();

				if (!Page.IsPostBack)
				{
					ValidateWebAccess();
				}

				resourceAssistant_.SetCulture("ja-JP");
				currentCultureName_ = "ja-JP";

				Title = "PSW Share Web UI - Login";
				SetError("");

				// Attached on every request because handlers do not persist; it only acts on a
				// first, non-postback load.
				this.SaveStateComplete += new EventHandler(this.Login_SaveStateComplete);

				//Get the session culture
				resourceAssistant_.SetCulture(CurrentCultureName);

				// If the MFPBrowserName setting is present and the browser type contains it, the
				// user is sent to the device login page; a URL containing "MFP" (case-sensitive)
				// does the same.
				string mfpBrowserName = System.Configuration.ConfigurationManager.AppSettings["MFPBrowserName"];
				if ((mfpBrowserName != null) &&
					(mfpBrowserName != string.Empty) &&
					(Request.Browser.Type.Contains(mfpBrowserName)) )
				{
					Response.Redirect("http://localhost/PSWSMFP/LoginMFP.aspx");
				}

				if ( (Request.Url.AbsoluteUri.Contains("MFP")))
				{
					Response.Redirect("http://localhost/PSWSMFP/LoginMFP.aspx");
				}

				// On the first GET the resolved culture and resource assistant are stored in
				// session so later pages and postbacks start from them.
				if (!Page.IsPostBack)
				{
					Session["_CurrCultureName"] = CurrentCultureName;
					Session["_ResourceAsstnt"] = resourceAssistant_;
					
					LanguageDL.SelectedValue = CurrentCultureName;

				}

				UserIDText.Focus();
			}
			catch (System.Exception exception)
			{
				// The ThreadAbortException raised by Response.Redirect is ignored here so
				// redirects inside the try still take effect.
				System.Type exceptionType = exception.GetType();
				if (exceptionType != typeof(System.Threading.ThreadAbortException))
				{
					PSWSFatalException pswsException = new PSWSFatalException("Error loading login page", exception);
					ExceptionManager.Publish(pswsException);
					Session["_LastError"] = pswsException;
					
					SetPageNavigation("PSWS_Nav_Error");
					Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);

				}
			}
		}

		/// <summary>
		/// Repeats the access check late in the first load; a denial is routed to Error.aspx like
		/// the other failures.
		/// </summary>
		private void Login_SaveStateComplete(object sender, EventArgs e)
		{
			try
			{
				if (!Page.IsPostBack)
				{
					ValidateWebAccess();
				}
			}
			catch (System.Exception exception)
			{
				PSWSFatalException pswsException = new PSWSFatalException("Error loading login page", exception);
				ExceptionManager.Publish(pswsException);
				Session["_LastError"] = pswsException;

				SetPageNavigation("PSWS_Nav_Error");
				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}
		}


		/// <summary>
		/// A refresh only counts on a postback: it sets the navigation-error token and
		/// __REFRESHFLAG "0"; every other request stores "1".
		/// </summary>
		private void CheckRefresh()
		{
			try
			{
				if ( (DorlaRix.Global.IsPageRefreshed(this)) &&
					 (Page.IsPostBack) )
				{
					SetPageNavigation("PSWS_Nav_NavError");
					Session["__REFRESHFLAG"] = "0";
				}
				else
				{
					Session["__REFRESHFLAG"] = "1";
				}
			}
			catch (System.Exception exception)
			{
				if (exception.GetType() != typeof(System.Threading.ThreadAbortException))
				{
					throw (new PSWSFatalException("(PSWShare Web UI) Failed to check page refresh.", exception));
				}
			}
		}


		/// <summary>
		/// Redirects to NavError.aspx whenever any navigation token is stored, whatever its value.
		/// First it tries to delete the thumbnail folder, impersonating the session identity if one
		/// exists; deletion errors are ignored and impersonation is always undone in finally.
		/// </summary>
		private void CheckPageNavigation(string pageToken)
		{
			try
			{
				object oPageToken = Session["_NavCurrentPage"];

				if (oPageToken != null)
				{
					WindowsImpersonationContext appContext = null;			
					string thumbnailTempDir = ThumbnailTempDirectoryPath;
					if ((thumbnailTempDir != null) && (thumbnailTempDir != string.Empty))
					{
						thumbnailTempDir = Server.MapPath(thumbnailTempDir);
						if (Directory.Exists(thumbnailTempDir))
						{
							try
							{
								if (this.SessionIdentity != null)
								{
									appContext = SessionIdentity.Impersonate();
								}

								Directory.Delete(thumbnailTempDir, true);
							}
							catch
							{
							}
							finally
							{
								if (appContext != null)
								{
									appContext.Undo();
								}
								appContext = null;
							}
						}
					}

					SetPageNavigation("PSWS_Nav_NavError");

					Response.Redirect("~/NavError.aspx?culture=" + CurrentCultureName);
				}
			}
			catch (System.Exception exception)
			{
				if (exception.GetType() != typeof(System.Threading.ThreadAbortException))
				{
					throw (new PSWSFatalException("(PSWShare Web UI) Failed to log off", exception));
				}
			}
		}


		/// <summary>
		/// Besides setting the token, resets _PostBackState to "" and _PostBackCount to -1 for the
		/// next page.
		/// </summary>
		private void SetPageNavigation(string pageToken)
		{
			try
			{
				Session["_PostBackState"] = "";
				Session["_PostBackCount"] = -1;
				Session["_NavCurrentPage"] = pageToken;
			}
			catch (System.Exception exception)
			{
				throw (exception);
			}
		}


		/// <summary>
		/// Any lookup failure becomes a PSWSFatalException, so callers never receive an empty
		/// string from a failed lookup.
		/// </summary>
		private string GetResourceString(string resourceKey)
		{
			string resString = string.Empty;

			try
			{
				resString = resourceAssistant_.GetResourceValue(resourceKey);
			}
			catch (System.Exception exception)
			{
				resString = string.Empty;
				throw (new PSWSFatalException("(PSWShare Web UI) Failed to get the resource string", exception));
			}

			return resString;
		}


		/// <summary>
		/// Returns the WindowsIdentity that LoginSelect_Click stores under _Authenticator, or null
		/// when nothing is stored or the object is of any other exact type.
		/// </summary>
		private System.Security.Principal.WindowsIdentity SessionIdentity
		{
			get
			{
				System.Security.Principal.WindowsIdentity identity = null;

				if (Session["_Authenticator"] != null)
				{
					object o = Session["_Authenticator"];
					if (o.GetType() == typeof(System.Security.Principal.WindowsIdentity))
					{
						identity = (System.Security.Principal.WindowsIdentity)o;
					}
				}

				return identity;
			}
		}

		/// <summary>
		/// Unlike the read-only Global version, this creates the id on first use. Guid.ToString()
		/// gives 32 hex digits joined by hyphens; removing the hyphens turns
		/// "0f8fad5b-d9cb-469f-a165-70867728950e" into "0f8fad5bd9cb469fa16570867728950e". Any
		/// exception yields an empty string.
		/// </summary>
		public string InternalSessionID
		{
			get
			{
				string internalSessionID = string.Empty;

				try
				{
					if (Session["_InternalSessionID"] != null)
					{
						object o = Session["_InternalSessionID"];
						if (o.GetType() == typeof(string))
						{
							internalSessionID = o.ToString();
						}
					}
					else
					{
						System.Guid guidSession = System.Guid.NewGuid();
						internalSessionID = guidSession.ToString();
						internalSessionID = internalSessionID.Replace("{", "");
						internalSessionID = internalSessionID.Replace("-","");
						Session["_InternalSessionID"] = internalSessionID;
					}
				}
				catch
				{
					internalSessionID = string.Empty;
				}
 
				return internalSessionID;
			}
		}

		/// <summary>
		/// Yields the relative "Images\thmbTemp&lt;id&gt;", matching the folder Global deletes at
		/// session end, or empty when no id could be obtained; reading it can create the id.
		/// </summary>
		public string ThumbnailTempDirectoryPath
		{
			get
			{
				string thumbnailTempDirPath = string.Empty;

				try
				{
					string internalSessionID = InternalSessionID;
					if (internalSessionID != string.Empty)
					{
						thumbnailTempDirPath = "thmbTemp" + internalSessionID;
						thumbnailTempDirPath = "Images\\thmbTemp" + internalSessionID;
					}
				}
				catch
				{
					thumbnailTempDirPath = string.Empty;
				}

				return thumbnailTempDirPath;
			}
		}


		/// <summary>
		/// Precedence is session string, then the current field value, then the "culture" query
		/// value, then the thread culture; e.g. no session value, an empty field and
		/// "?culture=de-DE" give "de-DE".
		/// </summary>
		private string CurrentCultureName
		{
			set
			{
				currentCultureName_ = value;
			}

			get
			{
				if (Session["_CurrCultureName"] != null && Session["_CurrCultureName"].GetType() == typeof(string))
				{
					currentCultureName_ = Session["_CurrCultureName"].ToString();
				}

				if (currentCultureName_ == null || currentCultureName_ == string.Empty)
				{
					if (Request.QueryString["culture"] != null && Request.QueryString["culture"] != string.Empty)
					{
						currentCultureName_ = Request.QueryString["culture"];
					}
				}

				if (currentCultureName_ == null || currentCultureName_ == string.Empty)
				{
					currentCultureName_ = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
				}

				return currentCultureName_;
			}
		}

		/// <summary>
		/// An empty or null text hides the error icon and clears the label.
		/// </summary>
		private void SetError(string errText)
		{
			try
			{
				if (errText == null || errText == string.Empty)
				{
					ErrorIcon.Visible = false;		
					ErrorLabel.Text = "";
				}
				else
				{
					ErrorIcon.Visible = true;		
					ErrorLabel.Text = errText;
				}
			}
			catch (System.Exception exception)
			{
				throw (new PSWSFatalException("(PSWShare Web UI) Failed to set the error text", exception));
			}
		}


		/// <summary>
		/// The text must be XML: it is parsed and the XmlDocument, not an exception, is stored as
		/// _LastError. Malformed text makes LoadXml throw, and that is rethrown wrapped.
		/// </summary>
		private void DisplayError(String errText)
		{
			try
			{
				System.Xml.XmlDocument doc = new XmlDocument();
				doc.LoadXml(errText);
				Session["_LastError"] = doc;
				
				SetPageNavigation("PSWS_Nav_Error");
				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}
			catch (System.Exception exception)
			{
				if (exception.GetType() != typeof(System.Threading.ThreadAbortException))
				{
					throw (new PSWSFatalException("(PSWShare Web UI) Failed to display the error text", exception));
				}
			}
		}


		/// <summary>
		/// CheckWebAccess returning false means access is refused. The first exception decoded from
		/// errorInfo is thrown if there is one, otherwise a generic validation failure is thrown.
		/// </summary>
		private void ValidateWebAccess()
		{
			try
			{
                string errorInfo = string.Empty;

				bool isPSWSException = PSWShareRequestBroker.CheckWebAccess(Request.UserHostAddress,
					 														"dummydomain\\dummyuser",
					 														1,
					 														out errorInfo);
				if (!isPSWSException)
				{
					if (errorInfo == null || errorInfo == string.Empty)
					{
						PSWSFatalException exception2 = new PSWSFatalException("(PSWShare Web UI) Validation of Web Access failed!");
						throw (exception2);
					}
					else
					{
						System.Exception[] exceptions = PSWShareRequestBroker.ExtractExceptionInformation(errorInfo);
						if (exceptions != null && exceptions.Length > 0)
						{
							throw (exceptions[0]);
						}
						else
						{
							PSWSFatalException exception2 = new PSWSFatalException("(PSWShare Web UI) Validation of Web Access failed!");
							throw (exception2);
						}
					}
				}
			}
			catch (System.Exception exception)
			{
				throw (exception);
			}
		}

		/// <summary>
		/// Empty fields only show a localised message and keep the user on the page; all later
		/// failures end on Error.aspx.
		/// </summary>
		protected void LoginSelect_Click(object sender, EventArgs e)
		{
			try
			{
				if (UserIDText.Text == string.Empty)
				{
					SetError(GetResourceString("RES_STR_MSG_USERID_EMPTY"));
					return;
				}

				if (PasswordText.Text == string.Empty)
				{
					SetError(GetResourceString("RES_STR_MSG_PASSWORD_EMPTY"));
					return;
				}

				try
				{
					Session["_UserFullName"] = string.Empty;
					Session["_HostIPAddress"] = string.Empty;
					SetError("");

					string userName = this.UserIDText.Text;
					string userPassword = this.PasswordText.Text;
					
					// The password box is cleared before authentication so it is never written
					// back to the browser.
					this.PasswordText.Text = "";

					// authenticate user
					Authenticator auth = new Authenticator();

					NameValueCollection collUserInfo = new NameValueCollection();

					// Impersonation is undone at once; only the resulting WindowsIdentity is kept
					// in session for later use.
					if (auth.Impersonate(userName, userPassword))
					{
						auth.Undo();
						Session["_Authenticator"] = auth.WindowsIdentity;
					}
					else
					{
						collUserInfo.Add("userName", userName);
						SetError(GetResourceString("RES_STR_MSG_LOGIN_INVALID"));

						try
						{
							// Thrown and caught so the published exception carries a stack trace;
							// the user only sees the invalid-login message.
							throw new PSWSInfoException("User Authentication failed");
						}
						catch ( Exception customException )
						{
							ExceptionManager.Publish( customException );
						}
						return;
					}

					if (!userName.Contains("\\"))
					{
						userName = Environment.UserDomainName + "\\" + userName;
					}

					if (Request.UserHostAddress == null)
					{
						Session["_HostIPAddress"] = string.Empty;
					}
					else
					{
						Session["_HostIPAddress"] = Request.UserHostAddress;
					}

					Session["_UserFullName"] = userName;
					Session["_UserPassword"] = userPassword;


					string userProfileDBPath = System.Configuration.ConfigurationManager.AppSettings["ProfileDBConnStr"];
					if (userProfileDBPath == null || userProfileDBPath == string.Empty)
					{
						throw (new PSWSFatalException("(PSWShare Web UI) Failed to retrieve the connection string for the profile database"));
					}

					// The connection string is uppercased and the database file name is re-pointed
					// into ~/DATA. If the mapped DATA folder contains "E:\DATA", a relative
					// "DATA\PSWSPROFILEDB.MDB" is used. Otherwise the full mapped path is used:
					// with ~/DATA at C:\Web\DATA, "Data Source=PSWSProfileDB.mdb" becomes "DATA
					// SOURCE=C:\Web\DATA\PSWSPROFILEDB.MDB".
					string appPath = Server.MapPath("~/DATA").ToUpper();
					if (appPath.Contains("E:\\DATA"))
					{
						userProfileDBPath = userProfileDBPath.ToUpper().Replace("PSWSPROFILEDB.MDB", "DATA\\PSWSPROFILEDB.MDB");
					}
					else
					{
						userProfileDBPath = userProfileDBPath.ToUpper().Replace("PSWSPROFILEDB.MDB", Server.MapPath("~/DATA") + "\\PSWSPROFILEDB.MDB");
					}

					// Each successful login gets a fresh internal id, replacing any earlier one
					// and so changing the thumbnail folder name.
					System.Guid guidSession = System.Guid.NewGuid();
					string internalSessionID = guidSession.ToString();
					internalSessionID = internalSessionID.Replace("{", "");
					internalSessionID = internalSessionID.Replace("-","");

					Session["_InternalSessionID"] = internalSessionID;
					Session["_CurrCultureName"] = LanguageDL.SelectedItem.Value;
					Session["_ResourceAsstnt"] = this.resourceAssistant_;

					PSWSUserProfile userProfile = new PSWSUserProfile(userName, userProfileDBPath);
					Session["_PSWSUserProfile"] = userProfile;
					collUserInfo.Add("userName", userName);
					Session["_BrowserType"] = "PC";

					try
					{
						LoginSelect.Enabled = false;

						SetPageNavigation("PSWS_Nav_Details");
						Session["__REFRESHFLAG"] = "0";

						// Passing true ends the response with a ThreadAbortException, which must
						// be rethrown; any other error from this block is discarded.
						Response.Redirect("~/Details.aspx?culture=" + CurrentCultureName, true);
					}
					catch (System.Threading.ThreadAbortException) { throw; }
					catch
					{}
				}
				catch (System.Exception exception)
				{
					// Wraps the error after clearing the navigation token; the outer catch then
					// publishes it and redirects.
					System.Type exceptionType = exception.GetType();
					if (exceptionType != typeof(System.Threading.ThreadAbortException))
					{
						SetPageNavigation("");
						throw (new PSWSFatalException("Error while authenticating user", exception));
					}
				}
			}
			catch (System.Exception exception)
			{
				if (exception.GetType() != typeof(System.Threading.ThreadAbortException))
				{
					SetPageNavigation("");
					PSWSFatalException pswsException = new PSWSFatalException("Error while authenticating user", exception);
					ExceptionManager.Publish(pswsException);
					Session["_LastError"] = pswsException;

					SetPageNavigation("PSWS_Nav_Error");
					Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
				}
			}
		}

		/// <summary>
		/// Control events run after Page_Load and before PreRender, so the localising PreRender
		/// handlers already see the newly chosen culture.
		/// </summary>
		protected void LanguageDL_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{


				if ( LanguageDL.SelectedItem != null )
				{
					resourceAssistant_.SetCulture(LanguageDL.SelectedItem.Value);
					currentCultureName_ = LanguageDL.SelectedItem.Value;
					cultureTB.Value = currentCultureName_;
					Session["_CurrCultureName"] = LanguageDL.SelectedItem.Value;
				}
			}
			catch (System.Exception exception)
			{
				PSWSFatalException pswsException = new PSWSFatalException("(PSWShare Web UI) Failed to change to the selected language", exception);
				ExceptionManager.Publish(pswsException);
				Session["_LastError"] = pswsException;
				
				SetPageNavigation("PSWS_Nav_Error");
				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}
		}

		/// <summary>
		/// Uses the control's ID as its resource key and "ToolTip" plus the ID for its tooltip;
		/// e.g. a Label with ID "UserIDLbl" gets the resource "UserIDLbl". Types are matched
		/// exactly, so subclasses are left unchanged.
		/// </summary>
		protected void Control_PreRender(object sender, EventArgs e)
		{
			try
			{
				Type ctrlType = sender.GetType();
				if (ctrlType == typeof(System.Web.UI.WebControls.Label))
				{
					System.Web.UI.WebControls.Label ctrl = (System.Web.UI.WebControls.Label)sender;
					ctrl.Text = GetResourceString(ctrl.ID);
				} 
				else if (ctrlType == typeof(System.Web.UI.WebControls.ImageButton))
				{
					System.Web.UI.WebControls.ImageButton ctrl = (System.Web.UI.WebControls.ImageButton)sender;
					ctrl.ImageUrl = GetResourceString(ctrl.ID);
					ctrl.ToolTip = GetResourceString("ToolTip" + ctrl.ID);
				} 
				else if (ctrlType == typeof(System.Web.UI.WebControls.HyperLink))
				{
					System.Web.UI.WebControls.HyperLink ctrl = (System.Web.UI.WebControls.HyperLink)sender;
					ctrl.ToolTip = GetResourceString("ToolTip" + ctrl.ID);
				} 
				else if (ctrlType == typeof(System.Web.UI.WebControls.Button))
				{
					System.Web.UI.WebControls.Button ctrl = sender as System.Web.UI.WebControls.Button;
					ctrl.Text = GetResourceString(ctrl.ID);
					ctrl.ToolTip = GetResourceString("ToolTip" + ctrl.ID);
				}
				else if (ctrlType == typeof(System.Web.UI.WebControls.Image))
				{
					System.Web.UI.WebControls.Image ctrl = sender as System.Web.UI.WebControls.Image;
					ctrl.ToolTip = GetResourceString("ToolTip" + ctrl.ID);
				}
			}
			catch (System.Exception exception)
			{
				PSWSFatalException pswsException = new PSWSFatalException("(PSWShare Web UI) Failed to render control", exception);
				ExceptionManager.Publish(pswsException);
				Session["_LastError"] = pswsException;
				
				SetPageNavigation("PSWS_Nav_Error");

				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}
		}

		protected void OnUserIDTB_PreRender(object sender, EventArgs e)
		{
			try
			{
				System.Web.UI.WebControls.TextBox userIDTB = null;
				
				if(sender.GetType() == typeof(System.Web.UI.WebControls.TextBox))
				{
					userIDTB = (sender as TextBox);
					userIDTB.ToolTip = GetResourceString("ToolTip" + userIDTB.ID);
				}
				
				// The fixed width applies only when the browser reports major version 5 and minor
				// version 0.5.
				if ((Request.Browser.MajorVersion == 5) && (Request.Browser.MinorVersion == 0.5) &&
					(sender != null && sender.GetType() == typeof(System.Web.UI.WebControls.TextBox)))
				{
					userIDTB.Attributes.CssStyle.Add("width", "156px");
				}
			}
			catch (System.Exception exception)
			{
				throw (new PSWSFatalException("Failed to render Hyperlink control", exception));
			}
		}

		protected void OnPasswordTB_PreRender(object sender, EventArgs e)
		{
			try
			{
				bool isIEBrowser = true;
				// Any browser type containing "ie" in any case counts as IE for the width rule
				// below.
				if (!Request.Browser.Type.ToLower().Contains("ie") )
				{
					isIEBrowser = false;
				}

				System.Web.UI.WebControls.TextBox passwordTB = null;
				
				if(sender.GetType() == typeof(System.Web.UI.WebControls.TextBox))
				{
					passwordTB = sender as TextBox;
					passwordTB.ToolTip = GetResourceString("ToolTip" + passwordTB.ID);
				}
				
				if ((isIEBrowser) && (Request.Browser.MajorVersion == 5) && (Request.Browser.MinorVersion == 0.5) &&
					(sender != null && sender.GetType() == typeof(System.Web.UI.WebControls.TextBox)))
				{
					passwordTB.Attributes.CssStyle.Add("width", "156px");
				}
			}
			catch (System.Exception exception)
			{
				throw (new PSWSFatalException("Failed to render Hyperlink control", exception));
			}
		}

		protected void LanguageDL_PreRender(object sender, EventArgs e)
		{
			try
			{
				// Japanese
				LanguageDL.Items[0].Text = GetResourceString("RES_STR_JAPANESE");
			}
			catch (System.Exception exception)
			{
				throw (new PSWSFatalException("(PSWShare Web UI) Error while setting culture", exception));
			}
		}
	}
}
