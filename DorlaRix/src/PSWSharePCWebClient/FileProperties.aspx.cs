using System;
using System.Threading;
using System.IO;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.SessionState;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using System.Drawing;
using PSWShareResourceManagement;
using CalteNor;
using DralaTia;
using DorlaRix;

namespace PSWSharePCWebClient
{
    /// <summary>
    /// Class which generates the file properties window
    /// </summary>
    public partial class FileProperties : System.Web.UI.Page
    {
        // View state keys        
        string VSK_FILE_PROP_FOLDER_OBJECT = "folderObjectFP_";

        // Local Variable/fields
        int fileID_;
        string fileName_ = string.Empty;
        int parentFolderID_ = -1;
        FolderObject folderObject_ = null;

        // Resource management
        private ResourceAssistant resourceAssistant_ = new ResourceAssistant();

        /// <summary>
        /// Retrieves session user - user
        /// </summary>
        public string SessionUser
        {
            get
            {
                // Throws NullReferenceException when _UserFullName is absent from the session.
                return (Session["_UserFullName"].ToString());
            }
        }

        /// <summary>
        /// Retrieves session user - host IP
        /// </summary>
        public string SessionHost
        {
            get
            {
                // Throws NullReferenceException when _HostIPAddress is absent from the session.
                return (Session["_HostIPAddress"].ToString());
            }
        }

        /// <summary>
        /// Provides access to the current culture for this page.
        /// </summary>
        private string CurrentCultureName
        {
            get
            {
                // Order: a string value in the session, then a non-empty uiCulture query value,
                // then the thread culture's name.
                string retStr = "";
                // Get the culture from the session             
                if (Session["_CurrCultureName"] != null && Session["_CurrCultureName"].GetType() == typeof(string))
                {
                    retStr = Session["_CurrCultureName"].ToString();
                }

                // If we did not find a culture in the session, check the query string!
                // This will occur if the culture selector control is rendered before the path to the page has been
                // determined by the user.  In this case, the session culture will not have been set and the user desires
                // to change the language of the application - the request for a select language should cause the
                // culture to be placed in the request query string.
                if (retStr == null || retStr == string.Empty)
                {
                    // Check the request for a culture id
                    if (Request.QueryString["uiCulture"] != null && Request.QueryString["uiCulture"] != string.Empty)
                    {
                        retStr = Request.QueryString["uiCulture"];
                    }
                }

                // If we did not find a culture in the session, use the current culture name.
                if (retStr == null || retStr == string.Empty)
                {
                    retStr = Thread.CurrentThread.CurrentCulture.Name;
                }

                return retStr;
            }
        }

        /// <summary>
        /// This function handle the initiliaztion of the page such as cache header.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event object</param>
        /// <exception></exception>
        protected void Page_Init(object sender, EventArgs e)
        {
            // Ensure that no caching occurs.
            try
            {
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                // A past expiry date makes any cached copy stale at once, so the properties are
                // always read from the server.
                Response.Cache.SetExpires(DateTime.Now.AddDays(-1));
            }
            catch (Exception ex)
            {
                PSWSFatalException exPSW = new PSWSFatalException("File Properties: (PSWShare Web UI) Error setting page cacheablility and expiration time", ex);
                throw exPSW;
            }
        }

        /// <summary>
        /// This function runs when the file properties window is loaded.
        /// </summary>
        /// <exception>PSWSFatalException</exception>        
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Title = "PSW Share Web UI - File Properties";
                // The culture is resolved and applied before CheckSession, whose expiry message is
                // read from the resources.
                string culture = this.CurrentCultureName;

                // This grid is used as a stand alone control, so make sure not to display those links
                ThumbNailCtrl.IsStandAloneControl = true;

                // Retrieve the language resources
                if (culture != null && culture != string.Empty)
                    resourceAssistant_.SetCulture(culture);

                // Check to see if the session has expired
                CheckSession();

                // The handler is attached on every request, postbacks included, because event
                // subscriptions are not kept between requests; without it the thumbnail event
                // would not reach this page.
                ThumbNailCtrl.UpdateThumbNailEvent += new UpdateThumbNailEventHandler(ThumbNailCtrl_UpdateThumbNailEvent);
                ThumbNailCtrl.HidePropertiesIcon();
                ThumbNailCtrl.AllowFileNavigation = false;

                // Update the file preview
                if (!this.Page.IsPostBack)
                {
                    // On postback the labels keep their text through view state, so the properties
                    // are rebuilt here only on the first load or through the thumbnail event.
                    UpdateFileProperties();
                }
            }
            catch (Exception ex)
            {
                PSWSFatalException fatalEX = new PSWSFatalException("File Properties: (PSWShare Web UI) Failed to load the file properties page", ex);
                throw fatalEX;
            } // catch

        }// Page_Load

        /// <summary>
        /// This function is called to check if session has expired
        /// </summary>
        public void CheckSession()
        {
            try
            {
                bool redirectToErrorPage = false;
                if (Session["_BrowserType"] != null)
                {
                    // The comparison ignores case through ToUpper. A missing browser type and the
                    // MFP value both count as an invalid session.
                    if (Session["_BrowserType"].ToString().ToUpper() == "MFP")//don't do this for MFP
                    {
                        redirectToErrorPage = true;
                    }
                }
                else
                {
                    redirectToErrorPage = true;
                }
                // A missing user profile also sends the user to the error page.
                if ((Session["_PSWSUserProfile"] == null) || redirectToErrorPage) //go to the error page if the session variables are incorrect
                {
                    // Thrown only to be caught just below, which stores it in _LastError and
                    // redirects to the error page.
                    throw new PSWSFatalException("File Properties: (PSWShare Web UI) " + GetResourceString("RES_STR_TEXT_SESSION_EXPIRED"));
                }
            }
            catch (PSWSFatalException ex) //go to the error page if the session variables are incorrect
            {
                // Set the last error
                Session["_LastError"] = ex;
                // Display the error page
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
            catch (Exception ex)
            {
                // Any other failure here, such as an error reading the resources, is rethrown
                // wrapped instead of redirected.
                throw new PSWSFatalException("Failed to validate the session", ex);
            }
        }

        /// <summary>
        /// Converts an escape character string, which starts with a percent sign followed by two hexadecimal digits
        /// to the actual character it represents (ASCII) - used to un-URLize a directory or file name
        /// </summary>
        /// <param name="URLizedString">The URLized string to be un-URLized</param>
        /// <returns>un-Urlized string</returns>
        private string UnURLizeString(string URLizedString)
        {
            // Returns the input unchanged when it holds no percent sign. Each %XX becomes one
            // character with that code, so "ab%2Cc" gives "ab,c" and "%C3%A9" gives two
            // characters, not one. A null input throws inside the try and comes back wrapped.
            string unURLizedString = URLizedString;
            try
            {
                if (URLizedString != string.Empty)
                {
                    // First split up the URL version of a string into its individual parts, using the % sign as a separator.
                    // The n-th element in the array list will look like this:
                    // abcedf%2c \ abcdef ,
                    // ghi%2c \ ghi ,
                    // abc   \ abc   and will be lacking  the final "%2C"!
                    ArrayList strChunks = new ArrayList();
                    int psCharLoc = 0;
                    string tempStr = URLizedString;
                    // Each pass peels one "text, %XX" pair off the front of tempStr; psCharLoc
                    // goes back to 0 because tempStr is then cut to what follows the sequence.
                    while ((psCharLoc = tempStr.IndexOf("%", psCharLoc)) > -1)
                    {
                        // following should be abc for the case given above first element
                        string unEscapedStr = tempStr.Substring(0, psCharLoc);
                        // %2c for the given case as the first element
                        string escapedStr = string.Empty;
                        // Check to see if the string actually has enough
                        // positions remaining to retrieve the percent sign
                        // plus the next two characters - otherwise, things don't make
                        // any sense - just jip the rest of the string into the first element.
                        // If we do not already have the two characters following the percent
                        // sign , then  we need to add them, and then
                        // set tempStr to the rest of the string
                        if (psCharLoc + 2 < tempStr.Length)
                        {
                            // There is room for the percent sign and two more characters, e.g.
                            // "ab%2Cc" splits into "ab" and "%2C" and leaves "c" in tempStr.
                            escapedStr = tempStr.Substring(psCharLoc, 3);
                            tempStr = tempStr.Substring(psCharLoc + 3, tempStr.Length - (psCharLoc + 3));
                            psCharLoc = 0;
                        }
                        else
                        {
                            // retrieve the remaining part of the string and punt!
                            escapedStr = tempStr.Substring(psCharLoc);
                            // A percent sign with fewer than two characters after it ends the
                            // scan; that tail becomes one chunk, so "ab%4" comes back as "ab%4".
                            tempStr = string.Empty;
                            psCharLoc = 0;
                        }

                        // Store what appears to be an un-escaped string followed by what we believe is an escaped string
                        strChunks.Add(unEscapedStr);
                        strChunks.Add(escapedStr);
                    }

                    // Keep the text that follows the last escape sequence
                    if (strChunks.Count > 0 && tempStr != string.Empty)
                    {
                        // Without this the text after the last sequence would be lost. When no
                        // percent sign was found the list stays empty and the input is returned as
                        // is.
                        strChunks.Add(tempStr);
                    }

                    // Now reassemble the de-URLized string
                    string reformedString = string.Empty;
                    if (strChunks.Count == 0)
                    {
                        // The string is empty - there is nothing to do
                        reformedString = URLizedString;
                    }
                    else
                    {
                        // We have at least one element, reassemble the string
                        foreach (string strChunk in strChunks)
                        {
                            // Only a chunk of exactly three characters starting with a percent
                            // sign is decoded; a short tail such as "%4" is copied through as
                            // text.
                            if (strChunk.StartsWith("%") && strChunk.Length == 3)
                            {
                                // This string might be valid
                                string hexValue = strChunk.Substring(1, 2);
                                int intValue = 0;
                                // A sequence whose two characters are not hex, such as "%zz",
                                // fails the parse and is dropped from the result entirely.
                                if (Int32.TryParse(hexValue, System.Globalization.NumberStyles.HexNumber, null, out intValue) == true)
                                {
                                    // The parse was valid for the hex digits
                                    // Cast it to a character and pad it to the string
                                    char convertedChar = (char)intValue;
                                    // Appends the one decoded character; two hex digits limit its
                                    // code to 0 through 255.
                                    reformedString = reformedString.PadRight(reformedString.Length + 1, convertedChar);
                                }
                                else
                                {
                                    // The string was not valid, do nothing
                                } // if
                            }
                            else
                            {
                                // This is either the last string or a valid string
                                reformedString = reformedString + strChunk;
                            } // if

                        } // foreach
                    }// if

                    // Return the final string
                    unURLizedString = reformedString;

                }//if (URLizedString != string.Empty)


            }
            catch (Exception e)
            {
                throw new Exception("File Properties: (PSWShare Web UI) Failed to un-URLize the specified string", e);
            }

            return unURLizedString;
        }

        /// <summary>
        /// This function handle to call the resource assistant class to retrieve resource associated with the key and language culture.
        /// </summary>
        ///<param name="resourceKey">resourceKey</param>
        /// <returns>resource value
        /// <exception>PSWSFatalException</exception>
        private String GetResourceString(String resourceKey)
        {
            string retStr = string.Empty;
            try
            {
                retStr = resourceAssistant_.GetResourceValue(resourceKey);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("File Properties: (PSWShare Web UI) Failed to get the resource string", ex);
            }
            return retStr;
        }// end GetResourceString function

        /// <summary>
        /// This function retrieves and updates the properties of the file
        /// </summary>
        private void UpdateFileProperties()
        {
            // Runs on the first load and again from the thumbnail event on postback, so
            // parentFolderID and fileID must still be in the query string then.
            try
            {
                // Check to see if a folder id was specified
                string sParentFolderID = Request.QueryString["parentFolderID"];
                if (sParentFolderID == null || sParentFolderID == string.Empty)
                {
                    throw new Exception("File Properties: (PSWShare Web UI) The parent folder's ID is not specified");
                }
                else
                {
                    // A folder id was specified, just make sure it is valid
                    int tempInt = 0;
                    // Zero is accepted as a parent folder ID; only negative or non-numeric values
                    // are rejected.
                    if (!Int32.TryParse(sParentFolderID, out tempInt) || tempInt < 0)
                    {
                        throw new Exception("File Properties: (PSWShare Web UI) The parent folder's ID is not valid");
                    }
                    else
                    {
                        // we have a valid folder id - store it for future use
                        parentFolderID_ = tempInt;
                    }
                }

                // Check to see if a file id was specified
                string sFileID = Request.QueryString["fileID"];
                if (sFileID == null || sFileID == string.Empty)
                {
                    throw new Exception("File Properties: (PSWShare Web UI) The file ID is not specified");
                }
                else
                {
                    // A file id was specified, just make sure it is valid
                    int tempInt = 0;
                    // Unlike the folder ID, a file ID must be greater than zero.
                    if (!Int32.TryParse(sFileID, out tempInt) || tempInt <=0)
                    {
                        throw new Exception("File Properties: (PSWShare Web UI) The file ID is not valid");
                    }
                    else
                    {
                        // we have a valid file id - store it for future use
                        fileID_ = tempInt;
                    }
                }

                // See if we retrieved the parent folder object from view state on a post back
                if (ViewState[VSK_FILE_PROP_FOLDER_OBJECT] != null)
                {
                    // View state holds the folder from an earlier request of this page, so a
                    // postback reuses it instead of asking the server again. FolderObject has to
                    // stay serializable for view state to hold it.
                    object folderObject = ViewState[VSK_FILE_PROP_FOLDER_OBJECT];
                    // The type check is exact: any other object, a subclass included, is ignored
                    // and the folder is fetched again.
                    if (folderObject.GetType() == typeof(FolderObject))
                    {
                        folderObject_ = (FolderObject)folderObject;
                    }
                }

                // Stays empty when the folder came from view state.
                string sErrorResponse = string.Empty;
                // if the parent folder object could not be retrieved from view state, retrieve from the server
                if (folderObject_ == null)
                {
                    // Retrieve the parent folder's object
                    folderObject_ = PSWShareRequestBroker.GetFolderByIndex(
                        false,
                        Request.UserHostAddress,
                        SessionUser,
                        parentFolderID_,
                        out sErrorResponse);

                    // A null folder is always fatal: a non-empty error response is parsed and its
                    // first exception thrown, otherwise a generic one; the outer catch wraps
                    // either in PSWSFatalException.
                    if (folderObject_ == null)
                    {
                        if (sErrorResponse == null || sErrorResponse == string.Empty)
                        {
                            PSWSFatalException ex = new PSWSFatalException("File Properties: (PSWShare Web UI) Could not retrieve the parent folder's information");
                            throw ex;
                        }
                        else
                        {
                            // No folder object was returned, try to extract the exception
                            Exception[] e = PSWShareRequestBroker.ExtractExceptionInformation(sErrorResponse);
                            if (e != null && e.Length > 0)
                            {
                                throw e[0];
                            }
                            else
                            {
                                throw new PSWSFatalException("File Properties: (PSWShare Web UI) Could not retrieve the parent folder's information");
                            }
                        }

                    }// if
                    
                }// if

                // From here, the parent folder was retrieved - find the file and generate a preview for it
                if (folderObject_ != null)
                {
                    // Attempt to retrieve the file object
                    FileObject file = folderObject_.GetFileByID(this.fileID_);
                    // A file missing from the folder is fatal, and the folder is then not written
                    // back to view state.
                    if (file != null)
                    {
                        if (file.IsNewFile == false)
                        {
                            NewLblPanel.Visible = false;
                        }
                        else
                        {
                            NewLblPanel.Visible = true;
                        }

                        // Label.Text is rendered without encoding, so the file name and every PDF
                        // metadata field below are HTML-encoded first.
                        this.FileNameLbl.Text = HttpUtility.HtmlEncode(file.Name);
                        // 1899-12-30 is the OLE Automation zero date. An exact match, time
                        // included, is taken as no date and the label is left blank.
                        DateTime tempDtTime = new DateTime(1899, 12, 30, 0, 0, 0);
                        if (file.PDFCreationDate.CompareTo(tempDtTime) == 0)
                        {
                            this.CreationDateLbl.Text = "";
                        }
                        else
                        {
                            this.CreationDateLbl.Text = file.PDFCreationDate.ToString();
                        }

                        if (file.PDFModifiedDate.CompareTo(tempDtTime) == 0)
                        {
                            this.ModifiedDateLbl.Text = "";
                        }
                        else
                        {
                            this.ModifiedDateLbl.Text = file.PDFModifiedDate.ToString();
                        }

                        // Two decimals in the current thread culture's format, e.g. 12.5 shows as
                        // "12.50 KB" or "12,50 KB" depending on the decimal separator.
                        this.FileSizeLbl.Text = string.Format("{0:F2} KB", file.PDFFileSizeInKB);
                        this.TotPagesLbl.Text = file.TotalPages.ToString();
                        if (file.IsSigned == true)
                        {
                            this.SignatureLbl.Text = GetResourceString("RES_STR_TEXT_SIGNED");
                        }
                        else
                        {
                            this.SignatureLbl.Text = GetResourceString("RES_STR_TEXT_UNSIGNED");
                        }

                        // Only 0, 1 and 2 are mapped; any other value leaves SecurityLbl's text as
                        // it was.
                        if (file.PDFEncrypted == 0)
                        {
                            this.SecurityLbl.Text = GetResourceString("RES_STR_TEXT_NOT_ENCRYPTED");
                        }
                        else if (file.PDFEncrypted == 1)
                        {
                            this.SecurityLbl.Text = GetResourceString("RES_STR_TEXT_ENCRYPTED_BY_PASSWORD");
                        }
                        else if (file.PDFEncrypted == 2)
                        {
                            this.SecurityLbl.Text = GetResourceString("RES_STR_TEXT_ENCRYPTED_BY_DIGITAL_ID");
                        }

                        if (file.IsOCR == true)
                        {
                            OCRLbl.Text = GetResourceString("RES_STR_TEXT_FINISHED");
                        }
                        else
                        {
                            OCRLbl.Text = GetResourceString("RES_STR_TEXT_NOT_FINISHED");
                        }

                        if (file.IsTimeStamped == true)
                        {
                            TimeStampLbl.Text = GetResourceString("RES_STR_TEXT_TIME_STAMPED");
                        }
                        else
                        {
                            TimeStampLbl.Text = GetResourceString("RES_STR_TEXT_NOT_TIME_STAMPED");
                        }

                        this.PDFTitleLbl.Text = HttpUtility.HtmlEncode(file.PDFTitle);
                        this.PDFSubTitleLbl.Text = HttpUtility.HtmlEncode(file.PDFSubject);
                        this.PDFAuthorLbl.Text = HttpUtility.HtmlEncode(file.PDFAuthor);
                        this.PDFKeywordLbl.Text = HttpUtility.HtmlEncode(file.PDFKeyword);
                        this.PDFCreatorLbl.Text = HttpUtility.HtmlEncode(file.PDFCreator);
                        this.PDFPathLbl.Text = HttpUtility.HtmlEncode(file.FileURL);
                        // Attach thumbnails
                        ThumbNailCtrl.AttachPDFThumbNails(file.ThumbNailPDF);
                        ThumbNailCtrl.HidePropertiesIcon();

                        // save the changed folder object to view state
                        ViewState[VSK_FILE_PROP_FOLDER_OBJECT] = folderObject_;

                    }
                    else
                    {
                        PSWSFatalException ex3 = new PSWSFatalException("File Properties: (PSWShare Web UI) The file could not be found");
                        throw ex3;
                    }

                }
                else
                {
                    if (sErrorResponse == null || sErrorResponse == string.Empty)
                    {
                        PSWSFatalException ex = new PSWSFatalException("File Properties: (PSWShare Web UI) Could not retrieve the parent folder's information");
                        throw ex;
                    }
                    else
                    {
                        // No folder object was returned, try to extract the exception
                        Exception[] e = PSWShareRequestBroker.ExtractExceptionInformation(sErrorResponse);
                        if (e != null && e.Length > 0)
                        {
                            throw e[0];
                        }
                        else
                        {
                            throw new PSWSFatalException("File Properties: (PSWShare Web UI) Could not retrieve the parent folder's information");
                        }
                    }

                }// if

            }// try
            catch (Exception ex)
            {
                PSWSFatalException newEx = new PSWSFatalException("File Properties: The file properties could not be displayed", ex);
                throw newEx;
            }
        }// UpdateFileProperties

        /// <summary>
        /// This function is called when an error occured.  It will redirect the error page.
        /// </summary>
        private void DisplayError(Exception ex)
        {
            // Response.Redirect ends the request with ThreadAbortException, which is rethrown; any
            // other failure is swallowed, so reporting an error never throws by itself.
            try
            {
                // Set the last error
                Session["_PreviousPSWSPage"] = "~/FileProperties.aspx";
                Session["_LastError"] = ex;

                // Display the error page
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch
            {
                // do nothing                
            }
        }

        /// <summary>
        /// This method is used to control pre-render event. It handles to replace the label test with resource string   
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event object</param>
        protected void Control_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Determine the type of control we are rendering
                System.Type controlType = sender.GetType();
                // Types are matched exactly, so a subclass of these controls gets no text. The
                // resource key is the control's ID; a hyperlink's tooltip uses "ToolTip" followed
                // by the ID.
                if (controlType == typeof(System.Web.UI.WebControls.Label))
                {
                    // Hack - due to compiler switch
                    System.Web.UI.WebControls.Label tempControl = (System.Web.UI.WebControls.Label)sender;
                    tempControl.Text = GetResourceString(tempControl.ID);
                }
                else if (controlType == typeof(System.Web.UI.WebControls.ImageButton))
                {
                    // Hack - due to compiler switch
                    System.Web.UI.WebControls.ImageButton tempControl = (System.Web.UI.WebControls.ImageButton)sender;
                    tempControl.ImageUrl = GetResourceString(tempControl.ID);
                }
                else if (controlType == typeof(System.Web.UI.WebControls.Image))
                {
                    // Hack - due to compiler switch
                    System.Web.UI.WebControls.Image tempControl = (System.Web.UI.WebControls.Image)sender;
                    tempControl.ImageUrl = GetResourceString(tempControl.ID);
                }
                else if (controlType == typeof(System.Web.UI.WebControls.HyperLink))
                {
                    // Hack - due to compiler switch
                    HyperLink tempControl = sender as HyperLink;
                    tempControl.ToolTip = GetResourceString("ToolTip" + tempControl.ID);
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("File Properties: (PSWShare Web UI) Failed to render control", ex);
            }

        }// end Control_PreRender


        private void ThumbNailCtrl_UpdateThumbNailEvent(Object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the labels after a thumbnail change, reading both IDs from the query
                // string again.
                UpdateFileProperties();
            }
            catch (Exception ex)
            {
                PSWSFatalException fatalEx = new PSWSFatalException("File Properties: (PSWShare Web UI) Failed to update the thumbnail", ex);
                throw fatalEx;
            } // catch

        }// ThumbNailCtrl_UpdateThumbNailEvent
    }// FileProperties
}
