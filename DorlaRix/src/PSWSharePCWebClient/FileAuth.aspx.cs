/*
 * Serves a PDF only after the visitor signs in with Windows credentials. On the first request it
 * reads the file path, file ID and parent folder ID from the query string, shows the file name,
 * and keeps the IDs, name and UI culture in ViewState; on postback it restores them from there.
 * The login button checks the credentials by impersonation, stores a user profile in Session, asks
 * PSWShareRequestBroker for the parent folder and the file's properties, requires direct or
 * inherited modify permission, and then streams the PDF inline while impersonating. Most failures
 * are wrapped in PSWSFatalException, stored in Session["_LastError"] and redirected to Error.aspx
 * with the current culture. When attached to a control, Control_PreRender sets that control's
 * text, image URL and tooltip from resources keyed by its ID.
 */
namespace PSWSharePCWebClient
{
    using System;
    using System.Configuration;
    using System.Collections;
    using System.Web;
    using System.Web.UI.HtmlControls;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using DralaTia;
    using DorlaRix;
    using CalteNor;
    using PSWShareResourceManagement;
    using System.IO;
    using System.Text;

	/// <summary>
	/// A new page instance handles each request, so the private fields start from their defaults
	/// every time; values that must survive a postback are written to ViewState on the first load
	/// and read back in the postback branch of Page_Load.
	/// </summary>
	public class FileAuth : System.Web.UI.Page
    {
        // Keys for ViewStates
        private const string VSK_FILEAUTH_FILE_NAME = "FAFileName_";
        /// <summary>
        /// The postback branch checks each stored value by exact runtime type: the file name and
        /// culture must be strings and the two IDs must be boxed ints. Whatever type is written
        /// here on the first load must match those checks, or every postback ends on the error
        /// page.
        /// </summary>
        private const string VSK_FILEAUTH_FILE_ID = "FAFileID_";
        private const string VSK_FILEAUTH_PARENT_FOLDER_ID = "FAParentFolderID_";
        private const string VSK_FILEAUTH_FILE_FULLPATH = "FAFileFullPath_";
        private const string VSK_FILEAUTH_CURRENT_CULTURE_NAME = "FAUICulture_";

        /// <summary>
        /// Decoded from the query string on the first load only; it is not written to ViewState, so
        /// on a postback it keeps its empty default.
        /// </summary>
        private string pdfFileFullPath_ = string.Empty;
        /// <summary>
        /// Stays -1 when the fileID parameter is absent, and becomes 0 when it is present but not
        /// an integer, so "fileID=abc" gives 0 and a missing parameter gives -1.
        /// </summary>
        private int pdfFileID_ = -1;
        /// <summary>
        /// Holds the int default 0 when folderid is missing or cannot be parsed; otherwise it holds
        /// the parsed value, for example 12 for "folderid=12".
        /// </summary>
        private int pdfFileParentFolderID_;
        /// <summary>
        /// Page_Load sets this helper's culture before any resource lookup, so GetResourceString
        /// and Control_PreRender return text in the culture chosen for this request.
        /// </summary>
        private PSWShareResourceManagement.ResourceAssistant resourceAssistant_ = new PSWShareResourceManagement.ResourceAssistant();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden cultureTB;
        protected System.Web.UI.WebControls.Label WaitLbl;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Image KMLogo;
        protected System.Web.UI.WebControls.Image Image6;
        protected System.Web.UI.WebControls.Label FileAuthPart1Lbl;
        protected System.Web.UI.WebControls.Label FileNameLbl;
        protected System.Web.UI.WebControls.Label FileAuthPart2Lbl;
        protected System.Web.UI.WebControls.Label UserIDLbl;
        protected System.Web.UI.WebControls.TextBox UserIDText;
        protected System.Web.UI.WebControls.Label PasswordLbl;
        protected System.Web.UI.WebControls.TextBox PasswordText;
        protected System.Web.UI.WebControls.Image ErrorIcon;
        protected System.Web.UI.WebControls.Label ErrorLabel;
        protected System.Web.UI.WebControls.Button LoginSelect;
        protected System.Web.UI.WebControls.Image Image7;
        
        /// <summary>
        /// Current user interface culture name.
        /// If a user interface culture name can't be found,
        /// returns the default culture name.
        /// </summary>
        private string CurrentCultureName
        {
            // The sources are tried in a fixed order: a string in Session["_CurrCultureName"],
            // then a non-empty uiCulture query value, then the current thread culture. For
            // example, with no Session value and "?uiCulture=ja-JP", the result is "ja-JP".
            get
            {
                // Try to retrieve current ui culture from Session variable
                string currCultureName = "";
                // The value is used only when its runtime type is exactly string; any other object
                // stored under this key is ignored and the query string is tried.
                if ((Session["_CurrCultureName"] != null) &&
                    (Session["_CurrCultureName"].GetType() == typeof(string)))
                {
                    currCultureName = Session["_CurrCultureName"].ToString();
                }
                // Try to retrieve current ui culture from query string
                if ((currCultureName == null) || (currCultureName == string.Empty))
                {
                    if (HttpContext.Current.Request.QueryString["uiCulture"] != null &&
                        HttpContext.Current.Request.QueryString["uiCulture"] != string.Empty)
                    {
                        currCultureName = HttpContext.Current.Request.QueryString["uiCulture"];
                    }
                }
                // If still, we can't find current ui ciulture setting,
                // it will set to client's default value
                if ((currCultureName == null) || (currCultureName == string.Empty))
                {
                    // The invariant culture has an empty Name, so in that case this fallback can
                    // still return an empty string.
                    currCultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                }

                return currCultureName;
            }
        }

		protected void Page_Init(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// This is what gets called when the page loads.
        /// Retrieves the pdf file name, file ID and parent folder ID.
        /// If they are not found, it displays error page.  
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // ThreadAbortException, which Response.Redirect and Response.End raise to stop the
            // request, is excluded in the catch below, so a deliberate redirect is not logged as a
            // load failure.
            try
            {
                // Set culture id we're working with to hidden field
                cultureTB.Value = CurrentCultureName;

                // Check whether current page has been refreshed by user
                CheckRefresh();

                Title = "PSW Share Web UI - File Viewer";

                // The first load parses the query string and seeds ViewState; a postback must find
                // every ViewState value or it throws.
                if (!Page.IsPostBack)
                {
                    // Remember current culture name
                    string currentUICultureName = CurrentCultureName;
                    // SetCulture is called only with a non-empty name, but the name is stored in
                    // ViewState either way. The postback branch accepts any string.
                    if ((currentUICultureName != null) &&
                        (currentUICultureName != string.Empty))
                    {
                        resourceAssistant_.SetCulture(currentUICultureName);
                    }
                    // Save current culture name to ViewState
                    this.ViewState[VSK_FILEAUTH_CURRENT_CULTURE_NAME] = currentUICultureName;

                    string tmpUrl = HttpContext.Current.Request.Url.ToString();
                    int FileAuthPos = tmpUrl.IndexOf("FileAuth.aspx?pdfFile=");
                    if (FileAuthPos != -1)
                    {
                        tmpUrl = tmpUrl.Substring(0, FileAuthPos);
                        tmpUrl += "NavError.aspx?culture=" + CurrentCultureName + "&action=close";
                        cultureTB.Value = tmpUrl;
                    }

                    // RawUrl keeps the percent escapes exactly as sent, so the path can be decoded
                    // below byte by byte as UTF-8. QueryString would hand back an already decoded
                    // value.
                    tmpUrl = HttpContext.Current.Request.RawUrl;
                    int pdfFilePos = tmpUrl.IndexOf("?pdfFile=", 0);
                    if (pdfFilePos != -1)
                    {
                        // The path is the text between "?pdfFile=" and the next "&folderid=". For
                        // "/app/FileAuth.aspx?pdfFile=docs%2Fa%20b.pdf&folderid=3&fileID=7", the
                        // substring is "?pdfFile=docs%2Fa%20b.pdf", and removing the prefix leaves
                        // "docs%2Fa%20b.pdf".
                        int pdfEndPos = tmpUrl.IndexOf("&folderid=", pdfFilePos + 1);
                        if (pdfEndPos != -1)
                        {
                            string spdfFile = tmpUrl.Substring(pdfFilePos, pdfEndPos - pdfFilePos);
                            spdfFile = spdfFile.Replace("?pdfFile=", "");
                            // If nothing lies between the two markers, the field keeps
                            // string.Empty.
                            if (spdfFile != string.Empty)
                            {
                                pdfFileFullPath_ = spdfFile;
                            }
                        }
                        else
                        {
                            // Without a following "&folderid=", the already decoded QueryString
                            // value is used; it is null when pdfFile is absent, which is
                            // normalised to empty below.
                            pdfFileFullPath_ = Request.QueryString["pdfFile"];
                        }
                    }
                    else
                    {
                        pdfFileFullPath_ = Request.QueryString["pdfFile"];
                    }

                    // Retrieve pdf file's parent folder id from query string
                    string strQS = Request.QueryString["folderid"];
                    // A missing or empty folderid leaves the default 0 in place, so ViewState
                    // always receives an int.
                    if ((strQS != null) && (strQS != string.Empty))
                    {
                        // TryParse already writes 0 to the out variable on failure; the explicit
                        // assignment makes that result visible here.
                        if (!Int32.TryParse(strQS, out pdfFileParentFolderID_))
                        {
                            pdfFileParentFolderID_ = 0;
                        }
                    }
                    // Save parent folder id to ViewState
                    this.ViewState[VSK_FILEAUTH_PARENT_FOLDER_ID] = pdfFileParentFolderID_;

                    // Retrieve pdf file id
                    strQS = Request.QueryString["fileID"];
                    // Unlike the folder ID, a missing fileID leaves -1, so the value saved to
                    // ViewState tells apart "absent" (-1) from "unparseable" (0).
                    if ((strQS != null) && (strQS != string.Empty))
                    {
                        if (!Int32.TryParse(strQS, out pdfFileID_))
                        {
                            pdfFileID_ = 0;
                        }
                    }
                    // Save file id to ViewState
                    this.ViewState[VSK_FILEAUTH_FILE_ID] = pdfFileID_;

                    // QueryString returns null for a missing key; normalising to empty keeps the
                    // decoding step below from running on null.
                    if (pdfFileFullPath_ == null)
                        pdfFileFullPath_ = string.Empty;

                    // Parse for convert multi-byte character format
                    if (pdfFileFullPath_ != null)
                    {
                        if (pdfFileFullPath_ != string.Empty)
                        {
                            // These replacements are case-sensitive, so "%2f" or "%2e" are left
                            // for ParseMultiByteUrl, which decodes any "%XY". Traced with
                            // "docs%2Fa%20b.pdf", the three replacements give "docs/a b.pdf", and
                            // ParseMultiByteUrl then returns "docs/a b.pdf". If the name does not
                            // end in ".pdf" it returns empty.
                            pdfFileFullPath_ = pdfFileFullPath_.Replace("%2F", "/");
                            pdfFileFullPath_ = pdfFileFullPath_.Replace("%2E", ".");
                            pdfFileFullPath_ = pdfFileFullPath_.Replace("%20", " ");
                            pdfFileFullPath_ = ParseMultiByteUrl(pdfFileFullPath_);
                        }
                    }

                    // Extract pdf file name from the request url
                    string pdfFileName = ExtractFileName(HttpContext.Current.Request.Url.ToString());

                    // The name comes from the URL, so it is HTML-encoded before it goes into the
                    // label. ViewState keeps the raw name, and the postback branch encodes it
                    // again.
                    FileNameLbl.Text = Server.HtmlEncode(pdfFileName);
                    // Save file name to ViewState
                    ViewState[VSK_FILEAUTH_FILE_NAME] = pdfFileName;

                    // Hides the error icon and label on the first display and puts the cursor in
                    // the user ID box.
                    SetError("");
                    UserIDText.Focus();
                }
                else
                {
                    // Retrieve current culture name from ViewState
                    object sharedPageCurrentCultureName = 
                        this.ViewState[VSK_FILEAUTH_CURRENT_CULTURE_NAME];
                    // Each of the four ViewState values must be present with the exact type
                    // written on the first load. Any gap throws, and the catch at the end of this
                    // method turns it into a redirect to the error page.
                    if ((sharedPageCurrentCultureName != null) &&
                        (sharedPageCurrentCultureName.GetType() == typeof(string)))
                    {
                        resourceAssistant_.SetCulture(sharedPageCurrentCultureName.ToString());
                    }
                    else
                    {
                        throw new PSWSFatalException(
                            "(PSWShare Web UI) Failed to retrieve current culture's name");
                    }

                    // Retrieve pdf file name from ViewState
                    object pdfFileNameObject = ViewState[VSK_FILEAUTH_FILE_NAME];
                    if ((pdfFileNameObject != null) &&
                        (pdfFileNameObject.GetType() == typeof(string)))
                    {
                        FileNameLbl.Text = Server.HtmlEncode(pdfFileNameObject.ToString());
                    }
                    else
                    {
                        throw new PSWSFatalException(
                            "(PSWShare Web UI) Failed to retrieve PDF file name");
                    }

                    // Retrieve pdf file ID from ViewState
                    object pdfFileIDObject = ViewState[VSK_FILEAUTH_FILE_ID];
                    // The first load stores a plain int, so a boxed Int32 is expected here and
                    // unboxed directly.
                    if ((pdfFileIDObject != null) &&
                        (pdfFileIDObject.GetType() == typeof(int)))
                    {
                        pdfFileID_ = (int)pdfFileIDObject;
                    }
                    else
                    {
                        throw new PSWSFatalException(
                            "(PSWShare Web UI) Failed to retrieve PDF file ID");
                    }

                    // Retrieve pdf file's parent folder ID from ViewState
                    object pdfFileParentFolderIDObject = ViewState[VSK_FILEAUTH_PARENT_FOLDER_ID];
                    if ((pdfFileParentFolderIDObject != null) &&
                        (pdfFileParentFolderIDObject.GetType() == typeof(int)))
                    {
                        pdfFileParentFolderID_ = (int)pdfFileParentFolderIDObject;
                    }
                    else
                    {
                        throw new PSWSFatalException(
                            "(PSWShare Web UI) Failed to retrieve PDF file's parent folder ID");
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Any other exception is wrapped, published through the exception manager, kept in
                // Session for Error.aspx to read, and followed by a redirect that carries the
                // culture name.
                if (exc.GetType() != typeof(System.Threading.ThreadAbortException))
                {
                    CalteNor.PSWSFatalException exInfo =
                        new CalteNor.PSWSFatalException("Web Security: Error loading page", exc);
                    Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager.Publish(exInfo);
                    Session["_LastError"] = exInfo;
                    Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
                }
            }
        }

        /// <summary>
        /// Checks whether current page has been refreshed by user or not.
        /// </summary>
        private void CheckRefresh()
        {
            try
            {
                // Invoke generic routine to check page refresh
                if (DorlaRix.Global.IsPageRefreshed(this))
                {
                    // The flag is "0" when the shared helper reports a refresh and "1" otherwise;
                    // any reader of "__FAREFRESHFLAG" has to follow this inverted encoding.
                    this.Session["__FAREFRESHFLAG"] = "0";
                }
                else
                {
                    this.Session["__FAREFRESHFLAG"] = "1";
                }

            }
            catch (System.Exception exc)
            {
                // Failures from the refresh check are wrapped so that Page_Load's catch reports
                // them as a load error; a ThreadAbortException is not wrapped.
                if (exc.GetType() != typeof(System.Threading.ThreadAbortException))
                {
                    throw new PSWSFatalException(
                        "(PSWShare Web UI) Failed to check page refresh.", exc);
                }
            }
        }

        /// <summary>
        /// Goes to Error.aspx page if the session has expired
        /// or the request comes from an MFP browser.
        /// </summary>
        public void CheckSession()
        {
            // A PSWSFatalException raised inside this try, including one from GetResourceString,
            // is handled by the first catch and turned into an error-page redirect. Any other
            // exception is wrapped and thrown to the caller.
            try
            {
                bool mfp = false;
                // The browser type is treated as MFP either when it equals "MFP" in any letter
                // case (compared after ToUpper) or when Session has no browser type at all.
                if (Session["_BrowserType"] != null)
                {
                    if (Session["_BrowserType"].ToString().ToUpper() == "MFP")
                    {
                        mfp = true;
                    }
                }
                else
                {
                    mfp = true;
                }

                // Check to see if the users session is expired or not
                if (Session["_PSWSUserProfile"] == null ||
                    mfp == true)
                {                    
                    throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                        GetResourceString("RES_STR_TEXT_SESSION_EXPIRED"));
                }

            }
            catch (PSWSFatalException exc)
            {
                Session["_LastError"] = exc;
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException(
                    "Failed to validate the session", exc);
            }
        }

        /// <summary>
        /// Resource text depends on the culture set in Page_Load, so calling this before SetCulture
        /// yields text in whatever culture the assistant already holds. Lookup failures surface as
        /// PSWSFatalException.
        /// </summary>
        private string GetResourceString(string resourceKey)
        {
            string resourceValue = string.Empty;
            try
            {
                // Get a resource value
                resourceValue = 
                    resourceAssistant_.GetResourceValue(resourceKey);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Web Security: (PSWShare Web UI) Failed to get the resource string", exc);
            }
            return resourceValue;
        }

        /// <summary>
        /// An empty or null message hides the icon and clears the label; any other text shows both.
        /// Exceptions are wrapped so callers see a single exception type.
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
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Web Security: (PSWShare Web UI) Failed to set error", exc);
            }
        }

        /// <summary>
        /// Parse passed url that has multibyte format
        /// </summary>
        /// <param name="multiByteUrl">A url that has multibyte</param>
        /// <returns>Converted path string</returns>
        private string ParseMultiByteUrl(string multiByteUrl)
        {
            // Turns a percent-escaped path ending in ".pdf" into a string by collecting one byte
            // per plain character or per "%XY" escape and decoding the bytes as UTF-8. For example
            // "caf%C3%A9.pdf" gives bytes 63 61 66 C3 A9, which decode to "café", and ".pdf" is
            // added back. A non-PDF name, a bad escape or any exception returns string.Empty.
            string parsedUrl = "";

            // The extension check ignores case, so "A.PDF" is accepted. The returned string still
            // ends in lowercase ".pdf" because the suffix is appended again after decoding.
            if (!multiByteUrl.EndsWith(".pdf", true,
                System.Threading.Thread.CurrentThread.CurrentCulture))
            {
                // Do not process url that is not a PDF file
                return string.Empty;
            }
            else
            {
                // Now remove .pdf extension for processing multibyte
                multiByteUrl = multiByteUrl.Substring(0, multiByteUrl.Length - ".pdf".Length);
            }

            try
            {
                ArrayList encodedBytes = new ArrayList();

                int urlLength = multiByteUrl.Length;
                for (int i = 0; i < urlLength; i++)
                {
                    // A plain character is cast to byte, which keeps only the low 8 bits of its
                    // UTF-16 code.
                    if (multiByteUrl[i] != '%')
                    {
                        encodedBytes.Add((byte)multiByteUrl[i]);
                    }
                    else
                    {
                        // The escape is cut off at the end of the string, so a trailing "%4"
                        // yields "4" and decodes to byte 0x04 rather than failing.
                        int stagePos = Math.Min(i + 3, urlLength);    // an escape is "%" and two hex digits
                        string tmpDBCS = string.Empty;
                        if (i + 1 < urlLength)
                        {
                            if (stagePos != -1)
                            {
                                tmpDBCS = multiByteUrl.Substring(i, stagePos - i);
                                // Moves i to the last character of the escape so that the loop's
                                // i++ continues right after it.
                                i = stagePos - 1;
                            }
                            else
                            {
                                tmpDBCS = multiByteUrl.Substring(i);
                                i = urlLength - 1;
                            }
                        }
                        else
                        {
                            // A lone '%' as the final character reduces to an empty string, and
                            // TryParse of that fails, so the whole result becomes string.Empty.
                            tmpDBCS = multiByteUrl.Substring(i);
                            i = urlLength - 1;
                        }
                        tmpDBCS = tmpDBCS.Replace("%", "");
                        int tmpHexByte = 0;
                        // Parsing uses hexadecimal digits in either case; a chunk such as "zz"
                        // fails and the method returns empty rather than keeping a partial result.
                        if (Int32.TryParse(tmpDBCS, System.Globalization.NumberStyles.HexNumber,
                            null, out tmpHexByte))
                        {
                            // At most two hex digits are parsed, so the value lies in 0..255 and
                            // the cast to byte loses nothing.
                            encodedBytes.Add((byte)tmpHexByte);
                        }
                        else
                        {
                            // Parsing convertion failed
                            return string.Empty;
                        }
                    }
                }

                // Convert to destination bytes array
                byte[] bytes = new byte[encodedBytes.Count];
                // Copies the collected bytes from the ArrayList into a byte array in their
                // original order, for Encoding.GetString.
                int idx = 0;
                foreach (byte tmpByte in encodedBytes)
                {
                    bytes[idx++] = tmpByte;
                }

                // Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing,
                // so malformed escapes that parse as hex still produce a string.
                System.Text.Encoding utf8Encoding = System.Text.Encoding.UTF8;
                parsedUrl = utf8Encoding.GetString(bytes);
                // Add .pdf again removed at starting convert process
                parsedUrl += ".pdf";

            }
            catch
            {
                // Parsing convertion failed
                return string.Empty;
            }

            return parsedUrl;
        }

        /// <summary>
        /// Extracts document file name from the passed url which 
        /// contains its parameters
        /// </summary>
        /// <param name="fullPath">Url string which includes document full path</param>
        /// <returns>Extracted document filename</returns>
        private string ExtractFileName(string fullPath)
        {
            // Initialize return file name
            string fileName = string.Empty;

            try
            {
                // Extract string portion between "?pdfFile=" and "&folderid="
                int filePosStart = fullPath.IndexOf("?pdfFile=");
                if (filePosStart != -1)
                {
                    int filePosEnd = fullPath.IndexOf("&folderid=", filePosStart + 9);
                    if (filePosEnd != -1)
                    {
                        fileName = fullPath.Substring(filePosStart + 9, filePosEnd - (filePosStart + 9));
                        int lastFolderDelimPos = fileName.LastIndexOf("/");
                        if (lastFolderDelimPos != -1)
                        {
                            fileName = fileName.Substring(lastFolderDelimPos + 1, fileName.Length - (lastFolderDelimPos + 1));
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Web Security: (PSWShare Web UI) Failed to extract file name", exc);
            }
            return fileName;
        }

        /// <summary>
        /// Show error page.
        /// </summary>
        private void DisplayError (System.Exception ex) 
        {
            // Records this page as the previous page along with the exception, so Error.aspx can
            // read both from Session before the redirect.
            try
            {
                // Save previous page name 
                Session["_PreviousPSWSPage"] = "~/FileAuth.aspx";
                Session["_LastError"] = ex;
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Web Security: (PSWShare Web UI) Failed to display error", exc);
            }
        }

        /// <summary>
        /// Returns true only when all three arguments are non-blank, impersonation succeeds, and,
        /// as that user, the folder's first file can be opened for reading (if the folder has any
        /// files) and a probe file can be created, reopened and deleted. Failed impersonation
        /// returns false. An UnauthorizedAccessException closes any open streams and returns false;
        /// any other exception closes them and is rethrown wrapped.
        /// </summary>
        protected bool HasUserPermission(string filefullpath, string username, string password)
        {
            bool hasPermission = false;
            
            Authenticator authenticator = new Authenticator();
            FileStream fileStr = null;
            FileStream wfileStr = null;
            StreamWriter writer = null;

            bool imp = false;

            try
            {
                // Blank means empty after Trim. A null argument throws at this point and reaches
                // the general catch, which reports it as a wrapped failure.
                if (filefullpath.Trim().Length > 0 && username.Trim().Length > 0 && password.Trim().Length > 0)
                {
                    imp = authenticator.Impersonate(username, password);

                    if (imp == true)
                    {
                        string fileName;
                        // Open one of the files in the directory
                        string[] fileNames = System.IO.Directory.GetFiles(filefullpath);

                        // An empty folder skips the read probe, so only the write probe decides
                        // the result.
                        if (fileNames.Length > 0)
                        {
                            fileName = fileNames[0];
                            fileStr = System.IO.File.OpenRead(fileName);

                            if (fileStr != null)
                            {
                                fileStr.Close();
                                fileStr.Dispose();
                                fileStr = null;
                            }
                        }

                        // Try to Write a file in the folder
                        String filenameToWrite = filefullpath + "\\UserWriteAccess.txt";

                        // CreateText creates or truncates "UserWriteAccess.txt" in the folder;
                        // this write is the main permission test.
                        writer = System.IO.File.CreateText(filenameToWrite);
                        if (writer != null)
                        {
                            writer.Close();
                            writer.Dispose();
                            writer = null;
                        }

                        // Reopening the file just written confirms that the impersonated user can
                        // read it back before it is removed.
                        wfileStr = System.IO.File.OpenRead(filenameToWrite);
                        if (wfileStr != null)
                        {
                            wfileStr.Close();
                            wfileStr.Dispose();
                            wfileStr = null;
                        }

                        if (System.IO.File.Exists(filenameToWrite))
                        {
                            System.IO.File.Delete(filenameToWrite);
                        }

                        // Impersonation is ended before the result is set; the two catch blocks
                        // also call Undo on their own paths.
                        authenticator.Undo();
                        hasPermission = true;
                    }
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                // Access denied is an expected outcome, not an error: the streams are released and
                // hasPermission stays false.
                if (authenticator != null)
                    authenticator.Undo();
                if (fileStr != null)
                {
                    fileStr.Close();
                    fileStr.Dispose();
                    fileStr = null;
                }
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;
                }
                if (wfileStr != null)
                {
                    wfileStr.Close();
                    wfileStr.Dispose();
                    wfileStr = null;
                }
            }
            catch (System.Exception exc)
            {
                if (authenticator != null)
                    authenticator.Undo();
                if (fileStr != null)
                {
                    fileStr.Close();
                    fileStr.Dispose();
                    fileStr = null;
                }
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;
                }
                if (wfileStr != null)
                {
                    wfileStr.Close();
                    wfileStr.Dispose();
                    wfileStr = null;
                }
                // Any other I/O or impersonation failure is passed upward with context, after the
                // same cleanup as above.
                throw new PSWSFatalException("Failed to check user permission information for shared folder", exc);
            }

            return hasPermission;
        }

        /// <summary>
        /// Chooses the resource key from the sender's ID, matching only exact control types, so
        /// subclasses are skipped. A Label "UserIDLbl" gets text from key "UserIDLbl"; an Image
        /// "Image6" gets its URL from "Image6" and its tooltip from "ToolTipImage6". KMLogo keeps
        /// its own URL but still receives a tooltip, and a TextBox receives only a tooltip.
        /// </summary>
        protected void Control_PreRender(object sender, System.EventArgs e)
        {
            try
            {
                Type tp = sender.GetType();
                if (tp == typeof(System.Web.UI.WebControls.Label))
                {
                    System.Web.UI.WebControls.Label lbl = (System.Web.UI.WebControls.Label)sender;
                    lbl.Text = GetResourceString(lbl.ID);
                }
                else if (tp == typeof(System.Web.UI.WebControls.ImageButton))
                {
                    System.Web.UI.WebControls.ImageButton imgb = (System.Web.UI.WebControls.ImageButton)sender;
                    imgb.ImageUrl = GetResourceString(imgb.ID);
                }
                else if (tp == typeof(System.Web.UI.WebControls.Image))
                {
                    System.Web.UI.WebControls.Image img = (System.Web.UI.WebControls.Image)sender;
                    if (img != KMLogo)
                        img.ImageUrl = GetResourceString(img.ID);
                    img.ToolTip = GetResourceString("ToolTip" + img.ID);
                }
                else if (tp == typeof(System.Web.UI.WebControls.Button))
                {
                    System.Web.UI.WebControls.Button btn = sender as System.Web.UI.WebControls.Button;
                    btn.Text = GetResourceString(btn.ID);
                    btn.ToolTip = GetResourceString("ToolTip" + btn.ID);
                }
                else if (sender.GetType() == typeof(System.Web.UI.WebControls.TextBox))
                {
                    System.Web.UI.WebControls.TextBox tb = sender as System.Web.UI.WebControls.TextBox;
                    tb.ToolTip = GetResourceString("ToolTip" + tb.ID);
                }
            }
            catch (System.Exception exc)
            {
                // Render-time failures are published and sent to the error page the same way load
                // failures are.
                CalteNor.PSWSFatalException exInfo =
					new CalteNor.PSWSFatalException("Web Security: (PSWShare Web UI) Error rendering controls", exc);
				Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager.Publish(exInfo);
				Session["_LastError"] = exInfo;
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
        }

        /// <summary>
        /// Runs as a postback, so Page_Load has already restored the file ID, the folder ID and the
        /// culture from ViewState before this handler reads them.
        /// </summary>
        protected void LoginSelect_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Clears any message left from an earlier attempt, so only the outcome of this
                // click is shown.
                SetError("");

                bool hasUserPermission = true;

                // An empty user ID or password returns early, with a localized message and the
                // focus moved to the field that is missing.
                if (UserIDText.Text == string.Empty)
                {
                    // Display error indicating no user ID specified
                    SetError(GetResourceString("RES_STR_MSG_USERID_EMPTY"));
                    UserIDText.Focus();
                    return;
                }
                else
                {
                    if (PasswordText.Text == string.Empty)
                    {
                        // Display error indicating no password specified
                        SetError(GetResourceString("RES_STR_MSG_PASSWORD_EMPTY"));
                        PasswordText.Focus();
                        return;
                    }
                    else
                    {

                        string userID = UserIDText.Text;
                        string userPassword = PasswordText.Text;

                        // Clear password text box
                        // in order to give users warning
                        // since they could use same panel(terminal)
                        // in sequence.
                        PasswordText.Text = "";

                        // This first impersonation only validates the credentials and is undone at
                        // once. Permission probing and file reading impersonate again further
                        // down.
                        Authenticator authenticator = new Authenticator();

                        // Check whether login information is correct.
                        if (authenticator.Impersonate(userID, userPassword))
                        {
                            authenticator.Undo();
                        }
                        else
                        {
                            SetError(GetResourceString("RES_STR_MSG_LOGIN_INVALID"));
                            return;
                        }

                        // An ID without a backslash gets the server process's domain prepended, so
                        // "alice" becomes "DOMAIN\alice". The credential check above used the ID
                        // as typed; everything below uses the qualified form.
                        if (!userID.Contains("\\"))
                            userID = System.Environment.UserDomainName + "\\" + userID;

                        // Set User Profile DB Connection String
                        string TmpPath = ConfigurationManager.AppSettings["ProfileDBConnStr"];
                        // A missing or empty ProfileDBConnStr setting stops the login with a fatal
                        // error before any profile is created.
                        if ((TmpPath == null) || (TmpPath == string.Empty))
                        {
                            throw new CalteNor.PSWSFatalException(
                                "Web Security: (PSWShare Web UI) Failed to retrieve the connection string for the profile database");
                        }
                        else
                        {
                            //DATA 경로가 다를 경우 Webconfig의 PSWSProfileDB 경로를 수정한다.
                            //항상 DATA의 경로가 바르다고는 장담할 수 없으므로 수정해
                            if (Server.MapPath("~/DATA").ToUpper().Contains("E:\\DATA"))
                            {
                                // The whole connection string is upper-cased before the file name
                                // is replaced. For a DATA folder under "E:\DATA",
                                // "...Source=PSWSProfileDB.mdb" becomes
                                // "...SOURCE=DATA\PSWSPROFILEDB.MDB".
                                TmpPath = TmpPath.ToUpper().Replace("PSWSPROFILEDB.MDB", "DATA\\PSWSPROFILEDB.MDB");
                            }
                            else
                            {
                                // Otherwise the file name is replaced with the absolute mapped
                                // path. With "~/DATA" at "C:\Site\DATA", the database reference
                                // becomes "C:\SITE\DATA\PSWSPROFILEDB.MDB", since only the mapped
                                // part keeps its case.
                                TmpPath = TmpPath.ToUpper().Replace("PSWSPROFILEDB.MDB", Server.MapPath("~/DATA") + "\\PSWSPROFILEDB.MDB");
                            }
                        }

                        // The profile is placed in Session as soon as the credentials pass, before
                        // the folder and file permission checks below.
                        DorlaRix.PSWSUserProfile userProfile = new DorlaRix.PSWSUserProfile(userID, TmpPath);
                        Session["_PSWSUserProfile"] = userProfile;

                        string errStr = string.Empty;
                        // The broker receives the client address, the qualified user and the
                        // folder ID restored from ViewState; on failure it returns null and
                        // describes the problem in errStr.
                        FolderObject parentFolder = PSWShareRequestBroker.GetFolderByIndex(false, 
                            HttpContext.Current.Request.UserHostAddress,
                            userID, pdfFileParentFolderID_, out errStr);
                        try
                        {
                            // The ID of folderObject is always higher than 1
                            // since parent is root folder which ID is 1.
                            // Check whether user has permission to access parent folder
                            if ((parentFolder != null) &&
                                (parentFolder.FolderID > 1))
                            {                                
                                // The file-system probe runs on the folder's relativePath with the
                                // typed password. A false result throws the access-denied message,
                                // and the surrounding catch wraps it again, so that message ends
                                // up as an inner exception.
                                hasUserPermission = HasUserPermission(parentFolder.relativePath, userID, userPassword);

                                if (!hasUserPermission)
                                {
                                    throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                        GetResourceString("RES_STR_MSG_FILE_ACCESS_DENIED"));
                                }
                            }
                        }
                        catch (System.Exception exc)
                        {
                            throw new CalteNor.PSWSFatalException("Web Security: (PSWShare Web UI) Failed to retrieve user permission information for file in File authentication " , exc);
                        }

                        // When the folder lookup fails, the first exception parsed from errStr is
                        // rethrown unchanged if there is one; otherwise a generic "failed to get
                        // file info" error is thrown.
                        if (parentFolder == null)
                        {
                            if ((errStr != null) &&
                                (errStr != string.Empty))
                            {
                                // Parse multiple detailed exceptions
                                Exception[] exception =
                                            PSWShareRequestBroker.ExtractExceptionInformation(errStr);

                                if (exception != null)
                                {
                                    if (exception.Length > 0)
                                        throw exception[0];
                                }

                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                            }
                            else
                            {
                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                            }
                        }

                        // Validate access permission for user

                        // User must have modify permission for reading files
                        // However, have to check if user has inherited permission or not
                        // because if he have inherited access permission,
                        // parent folder always returns as not having modify permission
                        // even if user in folder has modify permission.
                        if ((!parentFolder.UserHasModifyPermission) &&
                            (!parentFolder.UserHasInheritedModifyPermission))
                        {
                            // Either a direct or an inherited modify permission is enough; a user
                            // with neither stops here.
                            throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                GetResourceString("RES_STR_MSG_FILE_ACCESS_DENIED"));
                        }

                        // Get FileObject (pdfFile) through its file ID
                        FileObject pdfFObj = parentFolder.GetFileByID(pdfFileID_);
                        // The file is looked up by the ID restored from ViewState; no match ends
                        // the request with the generic file-info error.
                        if (pdfFObj == null)
                        {
                            throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                        }

                        // Get file properties for expanding user's permission
                        parentFolder = PSWShareRequestBroker.GetFileProperties(false,
                            HttpContext.Current.Request.UserHostAddress, userID, pdfFObj.Name,
                            pdfFileParentFolderID_, out errStr);
                        // parentFolder now holds the file-properties result, and the permission
                        // flags are checked again on it. Its Path is used below to locate the file
                        // on disk.
                        if (parentFolder != null)
                        {
                            // User must have modify permission for reading files
                            // However, have to check if user has inherited permission or not
                            // because if he have inherited access permission,
                            // parent folder always returns as not having modify permission
                            // even if user in folder has modify permission.
                            if ((!parentFolder.UserHasModifyPermission) &&
                                (!parentFolder.UserHasInheritedModifyPermission))
                            {
                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_MSG_FILE_ACCESS_DENIED"));
                            }
                        }
                        else
                        {
                            // Same error handling as the folder lookup: the first parsed broker
                            // exception takes priority over the generic message.
                            if ((errStr != null) &&
                                (errStr != string.Empty))
                            {
                                // Parse multiple detailed exceptions
                                Exception[] exception =
                                            PSWShareRequestBroker.ExtractExceptionInformation(errStr);

                                if (exception != null)
                                {
                                    if (exception.Length > 0)
                                        throw exception[0];
                                }

                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                            }
                            else
                            {
                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                            }
                        }
                        // File reading happens under impersonation, and the finally block below
                        // ends it even when Response.End aborts the thread.
                        authenticator.Impersonate();
                        try
                        {
                            // Find file location
                            if (parentFolder == null)
                            {
                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                            }

                            // The stored name has no extension, so ".pdf" is added. A Path of
                            // "D:\Share\Docs" and a name of "report" give
                            // "D:\Share\Docs\report.pdf".
                            string fullpath = pdfFObj.Name + ".pdf";
                            System.IO.Stream fs = System.IO.File.OpenRead(parentFolder.Path + @"\" + fullpath);
                        
                            // The whole file is buffered in memory, and the stream is closed in
                            // the finally block before any response bytes are written.
                            byte[] tmpByte = new byte[fs.Length];
                            try
                            {
                                fs.Read(tmpByte, 0, (int)fs.Length);
                            }
                            catch
                            {
                                throw new PSWSFatalException("Web Security: (PSWShare Web UI) " +
                                    GetResourceString("RES_STR_ERR_FAILED_GET_FILE_INFO"));
                            }
                            finally
                            {
                                fs.Close();
                            }

                            // Response headers are cleared and the PDF is sent inline.
                            // Response.End stops the request by raising ThreadAbortException,
                            // which passes through the finally block to the outer catch.
                            Response.ClearHeaders();
                            Response.ContentType = "application/pdf";
                            Response.AddHeader("content-disposition", "inline");
                            Response.BinaryWrite(tmpByte);
                            Response.End();
                        }
                        finally
                        {
                            authenticator.Undo();
                        }
                    }
				}
            }
            catch (System.Exception exc)
            {
                // The wrapper is thrown and caught at once only so that the exception manager
                // publishes it. A second wrapper with the same message is stored in Session for
                // Error.aspx before the redirect.
                if (exc.GetType() != typeof(System.Threading.ThreadAbortException))
                {
                    try
                    {
                        throw new PSWSFatalException("Web Security: Failed to retrieve file", exc);
                    }
                    catch (System.Exception exc0)
                    {
                        Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager.Publish(exc0);
                    }
					Session["_LastError"] = new CalteNor.PSWSFatalException("Web Security: Failed to retrieve file", exc);
					Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
				}
                else throw; // Mono does not always raise Response.End's abort again after this catch
            }

        }
    }
}
