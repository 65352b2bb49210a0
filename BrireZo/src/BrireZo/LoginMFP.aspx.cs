/*
 * Serves the login page for MFP browsers. Page_Load picks the culture: on a first request it comes
 * from the thread's UI culture, and on a postback it comes from the language dropdown. It passes
 * that culture to resourceAssistant_, and SetUICulture and Control_PreRender then fill the labels
 * and list entries from resources. LoginSelect_Click checks the credentials through Authenticator
 * impersonation, checks that a Windows service is running and that web access is allowed, then
 * fills the session with identity, culture, profile and view settings before redirecting to
 * DetailsMFP.aspx. Failures are wrapped in PSWSFatalException, published, stored in
 * Session["_LastError"] and sent to Error.aspx with the culture in the query string.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalteNor;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using PSWShareResourceManagement;
using DorlaRix;
using System.ServiceProcess;
namespace BrireZo
{
	/// <summary>
	/// 
	/// /// 
	/// /// <Project> BrireZo </Project>
	/// /// <FileName> LoginMFP.aspx.cs </FileName>
	/// /// 
	/// /// <summary>
	/// /// Authenticates the user's username and password. 
	/// /// 
	/// /// <ProcessFlow>
	/// ///				<DisplayLoginPage />
	/// ///				<Login />
	/// ///					<Authenticate>
	/// ///						<ValidateLoginCredentials />
	/// ///						<Valid>		
	/// ///							<CreateSession />					
	/// ///						</Valid>								
	/// ///						<Invalid>
	/// ///							<OnFailure
	/// ///						</Invalid>												
	/// ///					</Authenticate>
	/// ///				<Login />
	/// /// </ProcessFlow>		
	/// 
	/// </summary>
	public class LoginMFP : System.Web.UI.Page 
	{
		/// <summary>
		/// These match the Win32 LogonUser values for the interactive logon type and the default
		/// logon provider.
		/// </summary>
		public const int LOGON32_LOGON_INTERACTIVE = 2;
		public const int LOGON32_PROVIDER_DEFAULT = 0;

		/// <summary>
		/// These are server controls from the page markup. Control_PreRender uses a Label's or
		/// ImageButton's ID as its resource key, so those IDs must exist as resource keys.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Label LoginMsgLbl;
		protected System.Web.UI.WebControls.Image ErrorIcon;
		protected System.Web.UI.WebControls.Label ErrorLabel;
		protected System.Web.UI.WebControls.Label LanguageLbl;
		protected System.Web.UI.WebControls.DropDownList LanguageDL;
		protected System.Web.UI.WebControls.Label UserIDLbl;
		protected System.Web.UI.WebControls.TextBox UserIDText;
		protected System.Web.UI.WebControls.Label PasswordLbl;
		protected System.Web.UI.WebControls.TextBox PasswordText;
		protected System.Web.UI.WebControls.ImageButton LoginSelect;
		protected System.Web.UI.WebControls.Label CopyrightLbl;

		// Resource manager instance within this page
		ResourceAssistant resourceAssistant_ = new ResourceAssistant();

		/// <summary>
		/// Backing value for CurrentCultureName. The getter overwrites it with any string stored in
		/// Session["_CurrCultureName"], so a value set through the setter only lasts while the
		/// session holds none.
		/// </summary>
		string currentCultureName_ = "";
		private Authenticator objAuthUser = new Authenticator();

		#region Events

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** Init event for the page
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		protected void Page_Init(object sender, System.EventArgs e)
		{
			// Turns off caching and sets the expiry a day in the past, so returning with the back
			// button fetches the page again instead of showing a stored copy.
			try
			{             
                // in IE the page was being cached, this stops that
                Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
                // For resolving IE issue with back button
                Response.Cache.SetExpires(System.DateTime.Now.AddDays(-1));

            }

            catch		(Exception ex)
            {
                 // A failure here is wrapped, published and kept in session for Error.aspx, and
                 // the redirect carries the resolved culture name.
                 PSWSFatalException customEx;
                    customEx = new PSWSFatalException(" MFP UI-Error setting page cacheability and expiration time", ex);
                    ExceptionManager.Publish(customEx);
                    Session["_LastError"] = customEx;

                    //redirect to the error page
                    Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
		}

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** Load event for the page
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary>		
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Now setting the session timeout to 20 minutes.
            Session.Timeout = 20;

            //Set Page Title 
            this.Title = "PSW Share Web UI for MFP - Login";

			// Set focus on this control on this page
			UserIDText.Focus();

			// Assign current culture from current thread
			CurrentCultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();

			// executed during the first instance of this page load
			if (!IsPostBack)
			{
				// On a first request the thread's UI culture drives both the resource lookups and
				// the dropdown. On a postback the else branch uses the dropdown value instead.
				// Page_Load runs before the postback event handlers, so those handlers already see
				// this culture.
				String culture = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString(); 

				// Assign current culture to Resourcemanagement cache
				this.resourceAssistant_.SetCulture(culture);

                // Only an exact "en-US" selects index 0, the English entry. Any other culture, for
                // example "ja-JP" or "fr-FR", selects index 1, the Japanese entry. SetUICulture
                // keeps this index when it rebuilds the list.
                if (culture == "en-US")
                {
                    LanguageDL.SelectedIndex = 0;
                }
                else
                {
                    LanguageDL.SelectedIndex = 1;
                }
			}
			else
			{
				// When language is post back by dropdownLst selection
				CurrentCultureName = LanguageDL.SelectedValue;

				// Assign current culture to Resourcemanagement cache
				this.resourceAssistant_.SetCulture(LanguageDL.SelectedValue);  
			}

			// Populate UI Controls
			SetUICulture();

		}

		#endregion

		#region Properties

		
		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** To get the culture value of this view from Session object
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		private string CurrentCultureName
		{
			// Resolves the name in this order: the session string, then a non-empty "culture"
			// query value, then the thread's CurrentCulture name (not the UI culture). For
			// example, with no session value and ?culture=ja-JP it returns "ja-JP".
			get
			{
				if (Session["_CurrCultureName"] != null && Session["_CurrCultureName"].GetType() == typeof(System.String))
					currentCultureName_ = Session["_CurrCultureName"].ToString();

				// The query string is read only when neither the session nor an earlier set has
				// left a non-empty name in the field.
				if (currentCultureName_ == null || currentCultureName_ == string.Empty)
				{
					if (Request.QueryString["culture"] != null && Request.QueryString["culture"] != string.Empty)
					{
						currentCultureName_ = Request.QueryString["culture"];
					}
				}

				if (currentCultureName_ == null || currentCultureName_ == string.Empty)
					currentCultureName_ = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

				return currentCultureName_;
			}
			// Writes only the field, never the session. LoginSelect_Click stores the culture in
			// the session itself on a successful login.
			set
			{
				currentCultureName_ = value;
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** To set error msg
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		private void SetError(string errText)
		{
			// Null or empty text hides the icon and empties the label without changing the label's
			// Visible flag. Any other text shows both. Errors are rethrown wrapped, so they reach
			// the caller's handler and Error.aspx.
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
					ErrorLabel.Visible = true;
				}
			}
			catch (Exception ex)
			{
				throw new PSWSFatalException("MFP - Failed set error message", ex);
			}
		}


		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** To get string values corresponding to the specified key came from the resourcemanager
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		private string GetResourceString(string resourceKey)
		{
			// Returns the value for the culture last given to resourceAssistant_.SetCulture. A
			// failed lookup is always rethrown, so callers never receive the empty string from the
			// failure path.
			string resourceValue = string.Empty;
			try
			{
				resourceValue = this.resourceAssistant_.GetResourceValue(resourceKey);
			}
			catch (Exception ex)
			{
				resourceValue = string.Empty;
				throw new PSWSFatalException("MFP - Failed get resource string message", ex);
			}
			return resourceValue;
		}

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** Place the exception object in session and redirect to Error.aspx
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		private void DisplayError(Exception ex)
		{
			// Records DetailsMFP.aspx as the previous page and stores the exception for
			// Error.aspx. Response.Redirect with one argument ends the response by raising
			// ThreadAbortException.
			try
			{
                Session["_PreviousPSWSPage"] = "~/DetailsMFP.aspx";
				Session["_LastError"] = ex;

				//redirect to the error page
				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}
			catch (Exception)
			{
                // The exception is rethrown wrapped only when the passed-in exception is not a
                // ThreadAbortException.
                if (!ex.GetType().Equals(typeof(System.Threading.ThreadAbortException)))
                {

                    throw new PSWSFatalException("PSWShare MFP UI - Failed to display the error text", ex);
                }
			}

	
		}
		#endregion

		#region UI Controls

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** To set UI controls in the page
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		private void SetUICulture()
		{
            
            // Rebuilds the language list on every load so the entry names appear in the current
            // resource culture. The earlier selection is restored by position, which holds because
            // English is always added first and Japanese second. Exceptions are swallowed so the
            // page still renders.
            try
            {

				// -1 marks no selection, in which case the rebuilt list keeps its default.
				int selectedIndex = -1; 

				//Storing Selected Index Value Before Founding List Items
				selectedIndex = LanguageDL.SelectedIndex;
				//Clearing the existing Items
				LanguageDL.Items.Clear();

				// The item values are the culture names that Page_Load and LoginSelect_Click pass
				// straight to SetCulture.
				ListItem lstItemEnglish = new ListItem(GetResourceString("RES_STR_ENGLISH"), "en-US");
                ListItem lstItemJapanese = new ListItem(GetResourceString("RES_STR_JAPANESE"), "ja-JP");
			
                LanguageDL.Items.Add(lstItemEnglish);
                LanguageDL.Items.Add(lstItemJapanese);

				
				//Setting Selected Index   
				if (selectedIndex != -1)
					LanguageDL.SelectedIndex = selectedIndex;

			}

            catch (Exception)
            {
                // Not worried about UI current culture change exceptions here
            }
			
		}
		#endregion

		#region Events

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** To login to personalized view 
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		protected void LoginSelect_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            // Runs after Page_Load. Any exception that escapes the inner handling lands in the
            // outer catch, which publishes it and redirects to Error.aspx.
            try
            {
                // The dropdown culture is applied before any lookup, so the validation messages
                // below appear in the chosen language.
                resourceAssistant_.SetCulture(LanguageDL.SelectedItem.Value);

                //Check only for UserID
                if (UserIDText.Text == string.Empty)
                {
                    // An empty user ID stops here without checking the password. Whitespace-only
                    // input is not empty and passes both checks.
                    SetError(GetResourceString("RES_STR_MSG_USERID_EMPTY"));
                    return;
                }

                if (PasswordText.Text == string.Empty)
                {
                    SetError(GetResourceString("RES_STR_MSG_PASSWORD_EMPTY"));
                    return;
                }

                // This inner catch wraps any failure once; the outer catch wraps it again before
                // publishing.
                try
                {
                    //Clear the all Session Object exept _CurrCultureName
                    Session["_UserFullName"] = string.Empty;
                    // The identity entries are emptied before authenticating, so a rejected
                    // attempt leaves no earlier user name or address in the session.
                    Session["_HostIPAddress"] = string.Empty;

                    SetError("");
                    String strUserID = UserIDText.Text;
                    String strPassword = PasswordText.Text;
                    // The password box is emptied before the page renders again, and the value is
                    // kept only in the local variable.
                    PasswordText.Text = "";

                    Authenticator objAuthenticator = new Authenticator();
                    NameValueCollection MyCollection = new NameValueCollection();

                    // A true result is taken as valid credentials; a false result shows the
                    // invalid-login message and returns. The impersonation lasts until the Undo
                    // call in the finally block below.
                    if (objAuthenticator.Impersonate(strUserID, strPassword))
                    {
                        // Service controller to check the proxy service status
                        ServiceController sccontroller = new ServiceController();


                        // With no machine name set, ServiceController queries the local machine.
                        // Any status other than Running, such as Stopped or StartPending, sets
                        // Error_code and redirects.
                        sccontroller.ServiceName = "PSW Share Proxy Service";

                        try
                        {
                            if (ServiceControllerStatus.Running != sccontroller.Status)
                            {
                                Session["Error_code"] = "RES_STR_MSG_SERVICE_NOT_STARTED";
                                Response.Clear();
                                Response.ClearHeaders();
                                // Passing false means the thread is not aborted, so the explicit
                                // return is what stops the login. Clearing the response first
                                // drops any buffered output and headers.
                                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName, false);
                                return;
                            }
                            // ValidateWebAccess returns false both when access is refused and
                            // after it has handled its own exception.
                            if (!ValidateWebAccess())
                            {
                                Response.Clear();
                                Response.ClearHeaders();

                                Session["Error_code"] = "RES_STR_TEXT_WEB_ACCESS_NOT_ALLOWED";

                                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName, false);
                                return;
                            }
                        }
                        catch (System.Threading.ThreadAbortException)
                        {
                        }
                        finally
                        {
                            // Runs on every path, including both early returns, so only the two
                            // checks above run under the user's identity.
                            objAuthenticator.Undo();
                        }

                        // Hyphens are removed from a new GUID, so the default format gives a
                        // 32-hex-digit internal session ID.
                        string targeturlsession = System.Guid.NewGuid().ToString();
                        targeturlsession = targeturlsession.Replace("{", "");
                        targeturlsession = targeturlsession.Replace("-", "");
                        Session["_InternalSessionID"] = targeturlsession;
                        // The WindowsIdentity is stored so the profile load below can impersonate
                        // the user again without the password.
                        Session["_Authenticator"] = objAuthenticator.WindowsIdentity;
                    }
                    else
                    {
                        MyCollection.Add("userName", strUserID);
                        SetError(GetResourceString("RES_STR_MSG_LOGIN_INVALID"));
                        return;
                    }

                    if (strUserID.Contains("\\") == false)
                    {
                        strUserID = Environment.UserDomainName + "\\" + strUserID;
                    }

                    // A null client address is stored as an empty string, so the key always holds
                    // a string after login.
                    if (Request.UserHostAddress == null)
                        Session["_HostIPAddress"] = string.Empty;
                    else
                        Session["_HostIPAddress"] = Request.UserHostAddress;

                    Session["_UserFullName"] = strUserID;

                    //Get connecting strings from the webconfig file
                    string connectingString = ConfigurationManager.AppSettings["ProfileDBConnStr"];
                    // A missing or empty setting throws, which ends in the outer catch and
                    // Error.aspx.
                    if (connectingString == null || connectingString == string.Empty)
                        throw new Exception("Failed to retrieve the connection string for the profile database");

                    // The whole connection string is upper-cased, and the database file name is
                    // replaced with a full path under ~/DATA. When the mapped path contains
                    // "E:\DATA" the upper-cased path is inserted; otherwise the path is inserted
                    // as MapPath returned it.
                    string langFilesLocation = this.Server.MapPath("~/DATA").ToUpper();
                    if (langFilesLocation.Contains("E:\\DATA"))
                        connectingString = connectingString.ToUpper().Replace("PSWSPROFILEDB.MDB", langFilesLocation + "\\PSWSPROFILEDB.MDB");
                    else
                        connectingString = connectingString.ToUpper().Replace("PSWSPROFILEDB.MDB", Server.MapPath("~/DATA") + "\\PSWSPROFILEDB.MDB");

                    //set the current culture name as a Session object  
                    Session["_CurrCultureName"] = LanguageDL.SelectedItem.Value;

                    //set the culture to ResourceManagement
                    Session["_ResourceAsstnt"] = resourceAssistant_;

                    DorlaRix.PSWSUserProfile objUserProfile = null;
                    MyCollection.Add("userName", strUserID);

                    // Marks the session as coming from the MFP login.
                    Session["_BrowserType"] = "MFP";

                    // Its SessionID names the per-session folder created under temp below.
                    HttpSessionState currentSession = HttpContext.Current.Session;

                    //user pref

                    Session["NoOf_Thumbnail_PerPage"] = 1;
                    Session["FirstTime"] = true;

                    // Set to the mapped ~/temp now, then overwritten after the folder is created
                    // with a path built from the current request's directory.
                    Application["TempDataPath"] = Server.MapPath("~/temp");

                    // Set the user's profile in the Session Object
                    if (objAuthenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]))
                    {
                        try
                        {
                            objUserProfile = new DorlaRix.PSWSUserProfile(strUserID, connectingString);
                            Session["_PSWSUserProfile"] = objUserProfile;

                            // Directory.CreateDirectory does nothing when the folder already
                            // exists, so a repeated login in the same session does not fail here.
                            Directory.CreateDirectory(Server.MapPath("temp" + "\\" + currentSession.SessionID));
                            Application["TempDataPath"] = Server.MapPath("") + "\\temp";
                        }
                        finally
                        {
                            objAuthenticator.Undo();
                        }
                    }
                    // An MFPView value of 1 shows the details panel; any other value shows the
                    // thumbnail panel. The thumbnail size is copied from the profile either way.
                    if (objUserProfile.MFPView == 1)
                    {

                        Session["ThumnailPanelStatus"] = false;
                        Session["DetailsPanelStatus"] = true;
                    }
                    else
                    {
                        Session["ThumnailPanelStatus"] = true;
                        Session["DetailsPanelStatus"] = false;
                    }
                    Session["ThumbnailSize"] = objUserProfile.MFPThumbNailSize;
                    //redirect to the Details page
                    try
                    {
                        Session["NavigationStatus"] = "1";
                        // With false the redirect does not abort the thread, so the method returns
                        // normally after the redirect is queued.
                        Response.Redirect("~/DetailsMFP.aspx", false);

                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                    }
                }
                catch (Exception ex)
                {
                    // Wrapping here gives the outer catch one PSWSFatalException that carries the
                    // login context.
                    throw new PSWSFatalException(" PSWShare MFP UI - Error while authenticating user", ex);
                }

            }

            catch (Exception ex)
            {
                // This also catches failures from SetError and GetResourceString in the
                // empty-field checks, so even those go to Error.aspx.
                PSWSFatalException customEx;
                customEx = new PSWSFatalException("Error while authenticating user", ex);
                ExceptionManager.Publish(customEx);
                Session["_LastError"] = customEx;

                //redirect to the error page
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }

			
		}

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** This methods Change the language .
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		protected void LanguageDL_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Page_Load has already applied the dropdown culture during this postback; this
			// handler applies it again and clears any error text shown.
			try
			{
				//Checking if selected item is not null nar empty
				if (LanguageDL.SelectedItem != null)
				{
					// Set current culture
					resourceAssistant_.SetCulture(LanguageDL.SelectedItem.Value);
					SetError("");
				}

			}
			catch (Exception ex)
			{
				PSWSFatalException customEx;
				customEx = new PSWSFatalException("PSWShare MFP UI - Failed to Change Language", ex);
				ExceptionManager.Publish(customEx);
				Session["_LastError"] = customEx;

				//redirect to the error page
				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}
		}

		/// <summary>
		/// 
		/// ** 
		/// *** <CommentHeader>
		/// *** <Description> 
		/// *** to render the controls
		/// *** 
		/// *** </Description>
		/// *** </CommentHeader>
		/// **

		/// </summary> 
		protected void Control_PreRender(object sender, System.EventArgs e)
		{
			// The type must match exactly, so subclasses of Label or ImageButton are left as they
			// are. The control's ID is the resource key; for example the label UserIDLbl gets the
			// resource value stored under "UserIDLbl".
			try
			{
				System.Type ctlType = sender.GetType();

				if (ctlType == typeof(System.Web.UI.WebControls.Label))
				{
					System.Web.UI.WebControls.Label lblControl = (System.Web.UI.WebControls.Label)sender;
					lblControl.Text = GetResourceString(lblControl.ID);
				}
				else if (ctlType == typeof(System.Web.UI.WebControls.ImageButton))
				{
					System.Web.UI.WebControls.ImageButton ibControl = (System.Web.UI.WebControls.ImageButton)sender;
					// An ImageButton gets its image URL from resources, so each culture can point
					// to a different image.
					ibControl.ImageUrl = GetResourceString(ibControl.ID);
				}
			}

				
            catch (Exception ex)
            {
                PSWSFatalException customEx;
                customEx = new PSWSFatalException("PSWShare MFP UI - Failed to render control", ex);
                ExceptionManager.Publish(customEx);
                Session["_LastError"] = customEx;
                //redirect to the error page
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }

		}
		#endregion


		private bool ValidateWebAccess()
		{
			bool result = false;
			try
			{

				string resultMaxCount = string.Empty;
				result = DorlaRix.PSWShareRequestBroker.CheckWebAccess(Request.UserHostAddress, "dummydomain" + "\\" + "dummyuser", (int)DorlaRix.PSWShareRequestBroker.WebContentItem.MFP, out resultMaxCount);

			}
			catch (Exception ex)
			{
				PSWSFatalException customEx;
				customEx = new PSWSFatalException("PSWShare MFP UI - Failed to Validate Web Access", ex);
				ExceptionManager.Publish(customEx);
				Session["_LastError"] = customEx;

				//redirect to the error page
				Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
			}			
			return result;
		}

	
	}
}
