/*
 * Error page that shows a localized, user-readable message for the last failure. InitializeCulture
 * resolves the culture from session, then the query string, then the thread culture. Page_Load
 * takes the error from session or from the HTTP context, publishes it, and picks a message from
 * the inner-exception chain. If no error is found, it shows a resource text chosen by a session
 * error code. A module-prefixed message sets a flag that changes the close button's image and
 * makes it close the parent window instead of logging off. XML helpers turn published exception
 * details into a TreeView hierarchy with type-specific icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Threading;
using System.Globalization;
using System.Xml;
using CalteNor;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using PSWShareResourceManagement;
using DorlaRix;


namespace DorlaRix
{
    public partial class Error : Page
    {       
        /// <summary>
        /// Set in Page_Load when any exception in the chain starts with the File Properties, Web
        /// Security or File Viewer prefix. Because Load runs before click and PreRender events,
        /// CloseBtn_Click and Control_PreRender see the value for the current request.
        /// </summary>
        bool isFileProperties_ = false;

        private const int INFO_IMAGE_INDEX = 0;
        private const int PROC_IMAGE_INDEX = 1;
        private const int BLOCK_IMAGE_INDEX = 2;
        private const int WARNING_IMAGE_INDEX = 3;
        private const int FATAL_IMAGE_INDEX = 4;
        private const int ADDITIONAL_INFO_IMAGE_INDEX = 5;
        private const int STACK_TRACE_IMAGE_INDEX = 6;
        private const int ITEM_IMAGE_INDEX = 7;

        /// <summary>
        /// Entries 0 to 4 follow ExceptionTypes in order, so a match at position i in that array
        /// uses image i. The named constants give the fixed positions of the additional-info,
        /// stack-trace and item icons.
        /// </summary>
        string[] ImageURLs = { "~/Images/Info.jpg", "~/Images/Proc.jpg", "~/Images/Block.jpg", "~/Images/Warn.jpg",
                               "~/Images/Fatal.jpg", "~/Images/Addi.jpg", "~/Images/Stack.jpg", "~/Images/Item.jpg" };

        private static string[] ExceptionTypes = { "PSWSInfoException", "PSWSProcException", "PSWSBlockException",
                                                   "PSWSWarningException", "PSWSFatalException" };

        /// <summary>
        /// Looks in three places in order: the session value, then the culture query parameter (as
        /// CheckSession on the version page sends it), then the current thread's culture name.
        /// </summary>
        private string CurrentCultureName
        {
            get
            {
                Object resObj = Session["_CurrCultureName"];
                
                if ((resObj == null) || (!(resObj is String)))
                {
                    String cultureName = Request.QueryString["culture"];

                    if ((cultureName == null) || (cultureName == string.Empty))
                        return Thread.CurrentThread.CurrentCulture.Name;
                    else
                        return cultureName;
                }

                return resObj.ToString();
            }
        }

        /// <summary>
        /// Unlike the version page, a fresh instance is given the current culture before it is
        /// returned. It is not stored in session.
        /// </summary>
        private ResourceAssistant ResourceAssistant
        {
            get
            {
                Object resObj = Session["_ResourceAsstnt"];

                if ((resObj == null) || (!(resObj is ResourceAssistant)))
                {
                    ResourceAssistant resAssist = new ResourceAssistant();
                    resAssist.SetCulture(CurrentCultureName);
                    return resAssist;
                }

                return (ResourceAssistant)resObj;
            }
        }

        protected override void InitializeCulture()
        {
            try {
                ResourceAssistant.SetCulture(CurrentCultureName);
                // CreateSpecificCulture turns a neutral name such as "fr" into a specific culture,
                // which formatting needs. The UI culture accepts the name as given. Any failure is
                // wrapped in PSWSFatalException.
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(CurrentCultureName);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(CurrentCultureName);
            } catch (Exception ex) {
                throw new PSWSFatalException("Failed to initialize culture", ex);
            }
            base.InitializeCulture();
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            try {
                Title = "PSW Share MFP UI - Error";

                // The session entry takes priority over Context.Error. If both are null, the
                // session error code selects the message instead.
                Exception globalError = (Exception)Session["_LastError"];

                if (globalError == null)
                    globalError = Context.Error;

                if (globalError == null) {
                    DisplayDefaultError();
                } else {
                    Exception currException = globalError;

                    // Walks the inner-exception chain and stops at the first message with one of
                    // the module prefixes. Only the flag is set here; the prefix itself is
                    // stripped later in DisplayError.
                    while (currException != null) {
                        if ((currException.Message != null) && (currException.Message.StartsWith("File Properties: ") ||
                            currException.Message.StartsWith("Web Security: ") || currException.Message.StartsWith("File Viewer: "))) {
                            isFileProperties_ = true;
                            break;
                        }
                        currException = currException.InnerException;
                    }

                    DisplayError(globalError);
                }
            } catch (Exception) {
                DisplayDefaultError();
            }
        }

        private void DisplayDefaultError()
        {
            try
            {
                // A missing Error_code makes ToString throw. The catch swallows this, along with
                // any lookup failure, and the label keeps its markup text.
                ErrorMsgLbl.Text = GetResourceString(Session["Error_code"].ToString());
            }
            catch (Exception) { }
        }

        private string GetResourceString(string resourceKey)
        {
            String resStr = String.Empty;

            try
            {
                resStr = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (Exception ex)
            {
                resStr = String.Empty;
                // Unlike the version page, failures are rethrown as PSWSFatalException. Callers
                // either swallow them (DisplayDefaultError) or wrap them again
                // (Control_PreRender).
                throw new PSWSFatalException("Failed to get the resource string", ex);
            }

            return resStr;
        }

        private void DisplayError(Exception exception)
        {
            try {
                if (exception == null)
                    return;

                /* Logging the error - the exception passed has to be an PSWSBaseException */
                try {
                    // The exception is thrown and caught at once, so the published wrapper carries
                    // a stack trace and holds the original as its inner exception.
                    throw new PSWSFatalException("PSW Share Error", exception);
                } catch (Exception e) {
                    ExceptionManager.Publish(e);
                }

                /* Look for Blocked Web Access message in the exception */
                bool foundMessage = false;
                Exception currException = exception;
                while (currException != null) {
                    // Lowercasing makes the search case-insensitive. A message containing the
                    // phrase anywhere in the chain replaces all other text with a fixed resource
                    // string.
                    string currMessage = currException.Message.ToLower();
                    if (currMessage.Contains("web access not allowed")) {
                        foundMessage = true;
                        break;
                    }
                    currException = currException.InnerException;
                }

                if (foundMessage) {
                    ErrorMsgLbl.Text = GetResourceString("RES_STR_TEXT_WEB_ACCESS_NOT_ALLOWED");
                } else {
                    /* Obtaining the error message from the exception */
                    Exception PSWEx = null;
                    Exception exceptionToUse = exception;

                    /* Find the PSW Exception */
                    if (exception.GetType() == typeof(System.Web.HttpUnhandledException)) {
                        PSWEx = exception;
                        while (PSWEx != null) {
                            Type exceptionType = PSWEx.GetType();
                            if (exceptionType.BaseType == typeof(PSWSBaseException)) {
                                exceptionToUse = PSWEx;
                            }
                            PSWEx = PSWEx.InnerException;
                        }
                    }

                    /* Look for PSWShare Exceptions */
                    Exception exceptionFound = null;
                    PSWEx = exceptionToUse;
                    // Again the deepest message containing the UI-module marker wins. Exceptions
                    // above it in the chain are ignored for display.
                    while (PSWEx != null) {
                        String errorMessage = PSWEx.Message;
                        if (errorMessage.Contains("(PSWShare Web UI) "))
                            exceptionFound = PSWEx;
                        PSWEx = PSWEx.InnerException;
                    }
                    if ((exceptionFound != null) && (exceptionFound != exceptionToUse))
                        exceptionToUse = exceptionFound;

                    /* Build the Error message */
                    String displayErrorMessage = exceptionToUse.Message;

                    /* Remove the UI modules template string */
                    if (displayErrorMessage.Contains("(PSWShare Web UI) "))
                        displayErrorMessage = displayErrorMessage.Replace("(PSWShare Web UI) ", "");

                    /* Remove the additional strings from the module exceptions */
                    if (displayErrorMessage.StartsWith("File Properties: "))
                        displayErrorMessage = displayErrorMessage.Replace("File Properties: ", "");
                    if (displayErrorMessage.StartsWith("Web Security: "))
                        displayErrorMessage = displayErrorMessage.Replace("Web Security: ", "");
                    if (displayErrorMessage.StartsWith("File Viewer: "))
                        displayErrorMessage = displayErrorMessage.Replace("File Viewer: ", "");
                
                    /* End the error message with a "." */
                    if (!(displayErrorMessage.EndsWith(".")))
                        displayErrorMessage += ".";

                    // Example: "(PSWShare Web UI) File Properties: Access denied" loses its
                    // marker, then its prefix, and gains a period to become "Access denied.".
                    // Replace removes every occurrence, not only the leading one. HTML encoding
                    // keeps the message shown as plain text.
                    ErrorMsgLbl.Text = Server.HtmlEncode(displayErrorMessage);
                }
            } catch (Exception) { }
        }

        /// <summary>
        /// Expects a parent element whose ExceptionInformation children each hold an Exception
        /// element and, optionally, an AdditionalInformationProperty element. Each top-level
        /// exception is parsed with -1, so its icon is chosen from its own type. Any error stops
        /// the walk silently.
        /// </summary>
        private void ExtractExceptionInformation(XmlElement parentElement, TreeNode parentNode)
        {
            try {
                XmlNodeList userDefInfoElemList = parentElement.SelectNodes("./ExceptionInformation");

                if ((userDefInfoElemList != null) && (userDefInfoElemList.Count > 0)) {
                    foreach (XmlNode infoNode in userDefInfoElemList) {
                        if (infoNode.NodeType == XmlNodeType.Element) {
                            XmlNode additionalInfoElem = null;

                            XmlNode additionalinfoNode = ((XmlElement)infoNode).SelectSingleNode("./AdditionalInformationProperty");
                            if ((additionalinfoNode != null) && (additionalinfoNode.NodeType == XmlNodeType.Element))
                                additionalInfoElem = (XmlElement)additionalinfoNode;
                            else
                                additionalInfoElem = null;

                            XmlNode exceptionNode = ((XmlElement)infoNode).SelectSingleNode("./Exception");
                            if ((exceptionNode != null) && (exceptionNode.NodeType == XmlNodeType.Element)) {
                                ParseExceptionElement((XmlElement)exceptionNode, (XmlElement)additionalInfoElem, parentNode, -1);
                            }
                        }
                    }
                }
            } catch {
            }
        }

        private void ParseExceptionElement(XmlElement exceptionElem, XmlElement additionalInfoElem, TreeNode parentNode, int parentImageIndex)
        {
            try {
                if (exceptionElem != null) {
                    int imageIndex = 0;

                    // A top-level exception picks its icon from the first ExceptionTypes entry
                    // contained in its ExceptionType attribute. Example:
                    // "PSW.PSWSWarningException" matches entry 3 and uses Warn.jpg. No match, or
                    // no attribute, leaves index 0 (the info icon). Nested exceptions reuse their
                    // parent's index.
                    if (parentImageIndex == -1) {
                        if (exceptionElem.HasAttribute("ExceptionType")) {
                            String exceptionType = exceptionElem.GetAttribute("ExceptionType");

                            for (int currType = 0; currType < ExceptionTypes.Length; currType++) {
                                if (exceptionType.Contains(ExceptionTypes[currType])) {
                                    imageIndex = currType;
                                    break;
                                }
                            }
                        }
                    } else {
                        imageIndex = parentImageIndex;
                    }

                    // "Unknown Error" remains the label when the element has no Message attribute.
                    TreeNode exceptionNode = new TreeNode("Unknown Error", "", ImageURLs[imageIndex]);

                    if (exceptionElem.HasAttribute("Message")) {
                        exceptionNode.Text = exceptionElem.GetAttribute("Message");
                    }

                    /* Fill all the attributes first except the message */
                    XmlAttributeCollection resAttributes = exceptionElem.Attributes;

                    if (resAttributes != null) {
                        foreach (XmlAttribute prevAttribute in resAttributes) {
                            // The name comparison ignores case, so any spelling of Message is kept
                            // out of the attribute list.
                            if (String.Compare(prevAttribute.Name, "Message", true) != 0) {
                                String attrLine = prevAttribute.Name + ": " + prevAttribute.Value;

                                TreeNode attrNode = new TreeNode(attrLine, "", ImageURLs[ITEM_IMAGE_INDEX]);
                                exceptionNode.ChildNodes.Add(attrNode);
                            }
                        }
                    }

                    if (additionalInfoElem != null) {
                        TreeNode additionalInfoNode = new TreeNode("Additional Information", "", ImageURLs[ADDITIONAL_INFO_IMAGE_INDEX]);

                        resAttributes = additionalInfoElem.Attributes;

                        if ((resAttributes != null) && (resAttributes.Count > 0)) {
                            foreach (XmlAttribute attribute in resAttributes) {
                                // Strips the "ExceptionManager." prefix from property names. The
                                // Additional Information node is attached only when it has at
                                // least one attribute.
                                String optionLine = attribute.Name.Replace("ExceptionManager.", "") + ": " + attribute.Value;

                                TreeNode additionalProperty = new TreeNode(optionLine, "", ImageURLs[ITEM_IMAGE_INDEX]);
                                additionalInfoNode.ChildNodes.Add(additionalProperty);
                            }

                            exceptionNode.ChildNodes.Add(additionalInfoNode);
                        }
                    }

                    XmlNodeList innerExceptionNodes = exceptionElem.SelectNodes("./Exception");

                    if ((innerExceptionNodes != null) && (innerExceptionNodes.Count > 0)) {
                        foreach (XmlNode innerNode in innerExceptionNodes) {
                            if (innerNode.NodeType == XmlNodeType.Element) {
                                XmlNode innerAdditionalInfoElem = null;

                                XmlNode innerAdditionalinfoNode = ((XmlElement)innerNode).SelectSingleNode("./AdditionalInformationProperty");
                                if ((innerAdditionalinfoNode != null) && (innerAdditionalinfoNode.NodeType == XmlNodeType.Element))
                                    innerAdditionalInfoElem = (XmlElement)innerAdditionalinfoNode;
                                else
                                    innerAdditionalInfoElem = null;

                                // Recursion mirrors the XML nesting: each child Exception element
                                // becomes a child tree node under this one and keeps the top-level
                                // icon.
                                ParseExceptionElement((XmlElement)innerNode, (XmlElement)innerAdditionalInfoElem, exceptionNode, imageIndex);
                            }
                        }
                    }

                    XmlNode stackTraceNode = exceptionElem.SelectSingleNode("./StackTrace");

                    if (stackTraceNode != null) {
                        String stackTrace = stackTraceNode.InnerText;

                        // Splitting on the characters of the newline string separates at each CR
                        // and LF on its own, so CRLF produces empty entries. These, and
                        // whitespace-only lines, are dropped by the trim-and-empty check below.
                        String[] stackItems = stackTrace.Split(Environment.NewLine.ToCharArray());

                        if (stackItems.Length == 0) {
                            stackItems = new String[1];
                            stackItems[0] = stackTrace;
                        }

                        if (stackItems.Length > 0) {
                            TreeNode stackTraceTopNode = new TreeNode("Stack Trace", "", ImageURLs[STACK_TRACE_IMAGE_INDEX]);

                            foreach (String currItem in stackItems) {
                                String itemLine = currItem.Trim();

                                if (itemLine != string.Empty) {
                                    TreeNode itemTextNode = new TreeNode(itemLine, "", ImageURLs[ITEM_IMAGE_INDEX]);
                                    stackTraceTopNode.ChildNodes.Add(itemTextNode);
                                }
                            }

                            exceptionNode.ChildNodes.Add(stackTraceTopNode);
                        }
                    }

                    // The node is attached last, so an exception thrown while building it leaves
                    // the parent without a partial subtree.
                    parentNode.ChildNodes.Add(exceptionNode);
                }
            } catch { }
        }

        protected void CloseBtn_Click(object sender, EventArgs e)
        {
            try {
                // Without a module-prefixed error, the session is ended and the user goes back to
                // login, keeping the culture. Redirect's ThreadAbortException is rethrown past the
                // general catch.
                if (isFileProperties_ == false) {
                    Session.Abandon();
                    Response.Redirect("~/LoginMFP.aspx?culture=" + CurrentCultureName);
                } else {
                    // For module errors, the response gets a script that closes the parent window
                    // instead.
                    String textToWrite = "<script language='javascript'>window.parent.close();</script>";
                    Response.Write(textToWrite);
                }
            } catch (System.Threading.ThreadAbortException) { throw;
            } catch (Exception) { }
        }

        protected void Control_PreRender(object sender, EventArgs e)
        {
            try {
                Type controlType = sender.GetType();

                // Types are compared exactly, as on the version page. A failed lookup here is
                // wrapped again and rethrown, which fails the request.
                if (controlType == typeof(Label)) {
                    Label senderLabel = (Label)sender;
                    senderLabel.Text = GetResourceString(senderLabel.ID);
                } else if (controlType == typeof(ImageButton)) {
                    ImageButton senderButton = (ImageButton)sender;

                    // When the error came from a prefixed module, the login button shows the
                    // OKSelect resource image, matching the close-window behavior in
                    // CloseBtn_Click.
                    if (senderButton == LoginSelect) {
                        if (isFileProperties_ == true) {
                            senderButton.ImageUrl = GetResourceString("OKSelect");
                        } else {
                            senderButton.ImageUrl = GetResourceString(senderButton.ID);
                        }
                    } else {
                        senderButton.ImageUrl = GetResourceString(senderButton.ID);
                    }
                } else if (controlType == typeof(Image)) {
                    Image senderImage = (Image)sender;
                    senderImage.ImageUrl = GetResourceString(senderImage.ID);
                } else if (controlType == typeof(CheckBox)) {
                    CheckBox senderCheckBox = (CheckBox)sender;
                    senderCheckBox.Text = GetResourceString(senderCheckBox.ID);
                } else if (controlType == typeof(RadioButton)) {
                    RadioButton senderRadioButton = (RadioButton)sender;
                    senderRadioButton.Text = GetResourceString(senderRadioButton.ID);
                } else if (controlType == typeof(HyperLink)) {
                    HyperLink senderLink = (HyperLink)sender;
                    // For hyperlinks only the image URL comes from the resource; the link text and
                    // target are left as they are.
                    senderLink.ImageUrl = GetResourceString(senderLink.ID);
                }
            } catch (Exception ex) {
                throw new PSWSFatalException("Failed to render control", ex);
            }
        }
    }
}
