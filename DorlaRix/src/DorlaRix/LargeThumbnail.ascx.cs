/*
 * Shows one page thumbnail of an attached ThumbNailPDF inside a user control, along with the file
 * name, a new-file marker, a properties link and previous/next page navigation.
 * AttachPDFThumbNails sets up every part from the attached object and picks either an open layout
 * or a locked layout for secured files. The page buttons and the page box then move through the
 * object's images. Each image passes through UpdateThumbNailImage, which copies the image file
 * into a per-session folder under Images so it can be served by URL. Nothing here keeps the
 * attached object across postbacks, so the navigation handlers only act when the object has been
 * attached again earlier in the same request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using System.Security.Principal;
using System.IO;

// Other Solution Namespaces
using DralaTia;
using CalteNor;


namespace DorlaRix
{
    public partial class LargeThumbnail : System.Web.UI.UserControl
    {
        // Constants
        private const int DEFAULT_IMAGE_WIDTH = 192;
        /// <summary>
        /// Height paired with DEFAULT_IMAGE_WIDTH; the secured layout sets the same 192 by 272 size
        /// with literal numbers, so changing these constants alone does not resize it.
        /// </summary>
        private const int DEFAULT_IMAGE_HEIGHT = 272;
        /// <summary>
        /// Upper bound on the measured width of the displayed file name, compared against
        /// Graphics.MeasureString results rather than a character count.
        /// </summary>
        private const int MAX_FILE_NAME_LENGTH = 180;

        // Declared Member Variables
        private DralaTia.ThumbNailPDF PDFThumbNails_;
        /// <summary>
        /// When true, Page_Load and TotalPagesLbl_PreRender both write a script that restyles the
        /// page's TotalPagesTD cell.
        /// </summary>
        private bool standAloneControl_ = false;
        /// <summary>
        /// When false, an unsecured file gets no onclick on the name or opener link and the name is
        /// drawn as plain black text; the flag also decides the pointer cursors set during
        /// PreRender.
        /// </summary>
        private bool allowFileNavigation_ = true;
        /// <summary>
        /// Raised by the page buttons and the page box before the image changes, and only while
        /// this control is visible.
        /// </summary>
        public event UpdateThumbNailEventHandler UpdateThumbNailEvent;
        

        // WindowsIdentity
        private WindowsIdentity SessionIdentity
        {
            // Returns the stored identity only when its runtime type is exactly WindowsIdentity; a
            // missing entry or any other type, including a subclass, gives null, and
            // UpdateThumbNailImage then works without impersonation.
            get
            {
                WindowsIdentity tmp = null;
                if (Session["_Authenticator"] != null)
                {
                    object auto = Session["_Authenticator"];
                    if (auto.GetType() == typeof(System.Security.Principal.WindowsIdentity))
                        tmp = (System.Security.Principal.WindowsIdentity)auto;
                }
                return tmp;
            }
        }

        // Session ID
        private string InternalSessionID
        {
            // Gives the session's internal ID when it is stored as a string, else an empty string;
            // the ID names both the temp folder and each copied image file.
            get
            {
                string sessionID = string.Empty;
                if (Session["_InternalSessionID"] != null)
                {
                    object auto = Session["_InternalSessionID"];
                    if (auto.GetType() == typeof(System.String))
                        sessionID = auto.ToString();
                }
                return sessionID;
            }
        }
        private string ThumbnailTempDirectoryName
        {
            get
            {
                // Relative folder for this session's copied images; for example, an ID of ab12
                // gives Images\thmbTempab12, and with no internal ID the result is an empty
                // string.
                string thumbDirName = string.Empty;

                try
                {
                    string internalSessionID = InternalSessionID;

                    if (internalSessionID != string.Empty)
                        thumbDirName = "Images\\thmbTemp" + internalSessionID;
                }
                catch (System.Exception exc)
                {
                    thumbDirName = string.Empty;
                }

                return thumbDirName;
            }
        }

        // Parameter to determine whether control is used alone or inside another UserControl
        public bool IsStandAloneControl
        {
            set
            {
                standAloneControl_ = value;
            }
            get
            {
                return standAloneControl_;
            }
        }

        // Parameter to determine whether file selection causes navigation to the file
        public bool AllowFileNavigation
        {
            set
            {
                allowFileNavigation_ = value;
            }
            get
            {
                return allowFileNavigation_;
            }
        }

        // ResourceAssistant
        private string CurrentCultureName
        {
            get
            {
                // Yields an empty string when the session has no culture name or holds a
                // non-string, so the resource assistant is then given an empty culture name.
                object objCulture = Session["_CurrCultureName"];

                // Ensure CurrentCultureName is not null and returns a string
                if ((objCulture == null) || ((objCulture != null) && (objCulture.GetType() != typeof(System.String))))
                {

                    return string.Empty;
                }

                return objCulture.ToString();
            }
        }

        private PSWShareResourceManagement.ResourceAssistant ResourceAssistant
        {
            get
            {
                // Uses the assistant stored in the session when its type matches exactly;
                // otherwise it builds a new one for the current culture on every access without
                // storing it, so each resource lookup then constructs its own.
                object objCulture = Session["_ResourceAsstnt"];

                // Ensure CurrentCultureName is not null and returns a string
                if ((objCulture == null) || ((objCulture != null) && (objCulture.GetType() != typeof(PSWShareResourceManagement.ResourceAssistant))))
                {
                    PSWShareResourceManagement.ResourceAssistant ra = new PSWShareResourceManagement.ResourceAssistant();
                    ra.SetCulture(CurrentCultureName);

                    return ra;
                }

                return (PSWShareResourceManagement.ResourceAssistant)objCulture;
            }
        }


        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Clears the image's alt text and tooltip on each load; AttachPDFThumbNails later sets
            // the tooltip to the full file name.
            try
            {
                // Default Alt Text and Tooltip Attribute
                ThumbImage.AlternateText = "";
                ThumbImage.ToolTip = "";

                // If this control is a standalone control, hook the thumbnail panel's boarder with the control
                if (standAloneControl_)
                {
                    // This script locates the padding element on the page and widens it to cover the thumb-nail panels side boarder
                    string tmp = "<script language='javascript'>" +
                                    "var td = document.getElementById(\"TotalPagesTD\");" +
                                    "if (td != null) {td.style = \"width: 45px; padding-left: 3px; border-bottom-width: 1px; border-top-width: 1px;" +
                                        "border-left-width: 0px; border-right-width: 0px; border-color: Black; border-style: solid;" +
                                        "padding-bottom:1px\";}" +
                                 "</script>";

                    // The script is written straight into the response ahead of the rendered
                    // markup, and TotalPagesLbl_PreRender writes the same script again for a
                    // standalone control.
                    Response.Write(tmp);
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to load the LargeThumbnail control page", exc);
            }
        }

        /// <summary>
        /// Passing null clears the control through ClearThumbNail; otherwise every name, link,
        /// image and button is set from the object, after clearing the links and click scripts left
        /// by a previously attached file.
        /// </summary>
        public void AttachPDFThumbNails(ThumbNailPDF PDFThumbNails)
        {
            try
            {
                PDFThumbNails_ = PDFThumbNails;
                if (PDFThumbNails_ != null)
                {
                    // Use a Windows Forms graphic object to determine if the whole
                    // filename can be displayed.  If not, progressively cut it 
                    // until it does.
                    //
                    System.Drawing.Graphics graph = null;
                    string fileNameString = string.Empty;

                    System.Windows.Forms.Label formLabel = null;
                    System.Drawing.Font formFont;
                    System.Drawing.SizeF stringSize;
                    bool isChopped;
                    string sizingString;
                    try
                    {
                        // A Windows Forms label is created only to obtain a Graphics for measuring
                        // text; its font copies the web label's name, numeric size and bold flag,
                        // and Font treats Size.Unit.Value as points whatever unit the web font
                        // uses.
                        formLabel = new System.Windows.Forms.Label();
                        formLabel.Font = new System.Drawing.Font(FileNameLbl.Font.Name,
                                            (float)FileNameLbl.Font.Size.Unit.Value,
                                            (FileNameLbl.Font.Bold) ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
                        formFont = formLabel.Font;
                        formLabel.Text = PDFThumbNails_.PDFFileName;
                        graph = formLabel.CreateGraphics();
                        fileNameString = PDFThumbNails_.PDFFileName;
                        if (graph != null)
                        {
                            stringSize = graph.MeasureString(fileNameString, formFont);
                            isChopped = false;
                            // Trims one character at a time and remeasures the trimmed text with
                            // the ellipsis attached, stopping once it fits or one character is
                            // left; for example, a name measuring 230 is shortened until name plus
                            // ... measures at most 180. The first measurement is taken without the
                            // ellipsis, so a name that already fits is shown unchanged.
                            while (stringSize.Width > MAX_FILE_NAME_LENGTH && fileNameString.Length > 1)
                            {
                                fileNameString = fileNameString.Substring(0, fileNameString.Length - 1);

                                sizingString = fileNameString + "...";
                                stringSize = graph.MeasureString(sizingString, formFont);
                                isChopped = true;
                            }

                            if (isChopped)
                                fileNameString += "...";
                        }
                    }
                    catch { fileNameString = PDFThumbNails_.PDFFileName; } // failed to split filename: shown whole
                    finally
                    {
                        // Disposes the graphics and the label whether measuring worked or not,
                        // since both hold native handles.
                        if (graph != null)
                        {
                            graph.Dispose();
                            graph = null;
                        }

                        if (formLabel != null)
                        {
                            formLabel.Dispose();
                            formLabel = null;
                        }
                    }

                    // Display the filename.  If too long, truncated filename will have "..." appended to end.
                    //
                    FileNameLbl.Text = fileNameString;
                    FileNameSecureLbl.Text = fileNameString;

                    // Display the full filename in the toolTip.
                    //
                    FileNameLbl.ToolTip = PDFThumbNails_.PDFFileName;
                    FileNameSecureLbl.ToolTip = PDFThumbNails_.PDFFileName;
                    ThumbImage.ToolTip = PDFThumbNails_.PDFFileName;

                    // Clears every URL and onclick before the branches below add back only those
                    // that suit this file, so no script from an earlier file survives a reattach.
                    ThumbImage.ImageUrl = "";
                    FileNameLbl.NavigateUrl = "";
                    PDFOpener.NavigateUrl = "";
                    FileNameLbl.Attributes.Remove("onclick");
                    PDFOpener.Attributes.Remove("onclick");

                    FilePropertiesLinkBtn.Attributes.Remove("onclick");
                    FilePropertiesLinkBtn.NavigateUrl = "";

                    if (!PDFThumbNails_.IsSecured)
                    {
                        // The onclick value is the object's FileURL used as client script as it
                        // stands; NavigateUrl stays empty, so this script is the only way these
                        // links open the file.
                        if (allowFileNavigation_)
                        {
                            // if file is not secured, allow navigation to the file
                            FileNameLbl.Attributes.Add("onclick", PDFThumbNails_.FileURL);
                            PDFOpener.Attributes.Add("onclick", PDFThumbNails_.FileURL);
                        }
                        else
                        {
                            // if file navigation is not allowed, show the file name in black with no underline
                            FileNameLbl.NavigateUrl = "";
                            FileNameLbl.ForeColor = System.Drawing.Color.Black;
                            FileNameLbl.Font.Underline = false;
                        }

                        FileNameLbl.Visible = true;
                        FileNameSecureLbl.Visible = false;

                        FilePropertiesLinkBtn.Visible = true;
                        FilePropertiesLinkBtn.Enabled = true;
                        // The properties link likewise opens through its onclick script, taken
                        // from FilePropertyURL.
                        FilePropertiesLinkBtn.Attributes.Add("onclick", PDFThumbNails_.FilePropertyURL);

                        ShowPropertiesIcon();
                        ShowNavigationPanel();
                       
                        if (PDFThumbNails_.IsNewFile)
                            NewLbl.Visible = true;
                        else
                            NewLbl.Visible = false;

                        // A file with no page images shows the default large image; otherwise the
                        // image at the object's current index is copied and shown, which also sets
                        // the page labels and arrows.
                        if (PDFThumbNails_.ThumbNailImageCount == 0)
                            ThumbImage.ImageUrl = "~/Images/DefaultTNLarge.bmp";
                        else
                            DisplayCurrentThumbNailImage();
                    }
                    else
                    {
                        // Hide the Filelink button and replace it with a lock image
                        FileNameLbl.NavigateUrl = "";
                        PDFOpener.NavigateUrl = "";
                        FileNameLbl.Attributes.Remove("onclick");
                        PDFOpener.Attributes.Remove("onclick");
                        // Secured files swap the linked name for the plain FileNameSecureLbl, hide
                        // the properties link and page controls, and show the lock image at a
                        // fixed 192 by 272 with 0 of 0 pages.
                        FileNameLbl.Visible = false;
                        FileNameSecureLbl.Visible = true;

                        FilePropertiesLinkBtn.Enabled = false;
                        FilePropertiesLinkBtn.NavigateUrl = "";
                        FilePropertiesLinkBtn.Visible = false;
                        HidePropertiesIcon();

                        HideNavigationPanel();

                        NewLbl.Visible = false;

                        ThumbImage.Width = 192;
                        ThumbImage.Height = 272;
                        ThumbImage.ImageUrl = "~/Images/LargeLock.gif";

                        CurrentPageLbl.Text = "0";
                        TotalPagesLbl.Text = "/0";
                    }

                    // Arrow states depend only on the page count and current index. For example,
                    // with 4 images, index 0 disables Previous and enables Next, and index 3 does
                    // the reverse. With one image or none, both arrows are grayed and the page box
                    // is read-only.
                    if (PDFThumbNails_.ThumbNailImageCount > 1)
                    {
                        // The base panel's background image differs between multi-page and
                        // single-page files.
                        this.MTBasePanel.BackImageUrl = "~/Images/LargeThumbBckGrnd.gif";
                        int currIndex = PDFThumbNails_.CurrentThumbNailImageIndex;

                        if (currIndex > 0)
                        {
                            PrevPDFPageImgBtn.Enabled = true;
                            PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeft.gif";
                        }
                        else
                        {
                            PrevPDFPageImgBtn.Enabled = false;
                            PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayed.gif";
                        }
                        if (currIndex == PDFThumbNails_.ThumbNailImageCount - 1)
                        {
                            NextPDFPageImgBtn.Enabled = false;
                            NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayed.gif";
                        }
                        else
                        {
                            NextPDFPageImgBtn.Enabled = true;
                            NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRight.gif";
                        }

                        CurrentPageLbl.ReadOnly = false;
                    }
                    else
                    {
                        PrevPDFPageImgBtn.Enabled = false;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayed.gif";

                        NextPDFPageImgBtn.Enabled = false;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayed.gif";
                        this.MTBasePanel.BackImageUrl = "~/Images/LargeThumbBckGrndSP.gif";

                        CurrentPageLbl.ReadOnly = true;
                    }
                }
                else
                {
                    ClearThumbNail();
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed attach the ThumbNailPDF object to the LargeThumbnail control", exc);
            }
        }

        /// <summary>
        /// Drops the attached object so later navigation calls do nothing, and resets the image,
        /// name, page text and arrows; the visibility of the name, secure label and navigation
        /// panel is left as it was.
        /// </summary>
        public void ClearThumbNail()
        {
            try
            {
                PDFThumbNails_ = null;

                ThumbImage.ImageUrl = "";
                FileNameLbl.Text = "";
                CurrentPageLbl.Text = "0";
                TotalPagesLbl.Text = "/0";
                NewLbl.Visible = false;
                FilePropertiesLinkBtn.Enabled = false;

                PrevPDFPageImgBtn.Enabled = false;
                PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayed.gif";

                NextPDFPageImgBtn.Enabled = false;
                NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayed.gif";
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to clear the thumb nail icon control", exc);
            }
        }

        /// <summary>
        /// Asks the attached object for its current image and hands it to UpdateThumbNailImage;
        /// does nothing when no object is attached.
        /// </summary>
        private void DisplayCurrentThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    ThumbNailImage thumbImage = PDFThumbNails_.GetCurrentThumbNailImage();
                    UpdateThumbNailImage(thumbImage);
                }
            }
            catch (System.Exception e)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", e);
            }
        }

        /// <summary>
        /// The page labels and arrows are refreshed afterwards from CurrentThumbNailImageIndex, so
        /// they follow whatever index the object holds after GetNextThumbNailImage returns.
        /// </summary>
        private void DisplayNextThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    ThumbNailImage thumbImage = PDFThumbNails_.GetNextThumbNailImage();
                    UpdateThumbNailImage(thumbImage);
                }
            }
            catch (System.Exception e)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", e);
            }
        }

        /// <summary>
        /// Same path as DisplayNextThumbNailImage, using GetPrevThumbNailImage.
        /// </summary>
        private void DisplayPreviousThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    ThumbNailImage thumbImage = PDFThumbNails_.GetPrevThumbNailImage();
                    UpdateThumbNailImage(thumbImage);
                }
            }
            catch (System.Exception e)
            {
                throw new PSWSFatalException("Failed to display the previous thumbnail image", e);
            }
        }

        /// <summary>
        /// Takes a one-based page number from the page box and passes index - 1 to the object; for
        /// example, 3 of 5 pages fetches index 2. A number below 1 or above the count fetches
        /// nothing and resets the box to the current page, so current index 1 shows 2.
        /// </summary>
        private void DisplayThumbNailImageAt(int index)
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    if (index > 0 && index <= PDFThumbNails_.ThumbNailImageCount)
                    {
                        ThumbNailImage thumbImage = PDFThumbNails_.GetThumbNailImageAt(index - 1, true);
                        UpdateThumbNailImage(thumbImage);
                    }
                    else
                        CurrentPageLbl.Text = (PDFThumbNails_.CurrentThumbNailImageIndex + 1).ToString();
                }
            }
            catch (System.Exception e)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", e);
            }
        }

        /// <summary>
        /// Does nothing for a null image. Otherwise it impersonates the session's Windows identity
        /// for the file work, copies the source image into the session temp folder and points
        /// ThumbImage at it by application-relative URL, then updates the page number, total and
        /// arrows.
        /// </summary>
        private void UpdateThumbNailImage(ThumbNailImage thumbImage)
        {
            WindowsImpersonationContext ctxt = null;            // Grants access to requesting user for file/resource
            try
            {
                if (thumbImage != null)
                {
                    // Impersonate the Request user to display the files
                    if (this.SessionIdentity != null)
                    {
                        ctxt = SessionIdentity.Impersonate();
                    }

                    // setup "local" temp directory
                    string thumbImageRelativeDirectoryPath;
                    string thumbImageDirectoryPath;
                    try
                    {
                        thumbImageRelativeDirectoryPath = ThumbnailTempDirectoryName;
                        // Server.MapPath turns the relative folder into a physical path, and the
                        // folder is created on first use.
                        thumbImageDirectoryPath = Server.MapPath(thumbImageRelativeDirectoryPath);
                        if (!System.IO.Directory.Exists(thumbImageDirectoryPath))
                            System.IO.Directory.CreateDirectory(thumbImageDirectoryPath);

                        // copy thumbnail to local directory for web server-relative path
                        if (System.IO.File.Exists(thumbImage.ImageURL))
                        {
                            // Prefixing the session ID keeps each session's copies apart; for
                            // example, ID ab12 and image p1.jpg give
                            // Images\thmbTempab12\ab12_p1.jpg and the URL
                            // ~/Images/thmbTempab12/ab12_p1.jpg.
                            string filename = InternalSessionID + "_" + thumbImage.ImageFileName;
                            string destinationFilename = thumbImageRelativeDirectoryPath + "\\" + filename;
                            destinationFilename = Server.MapPath(destinationFilename);
                            // An existing copy with the same name is reused and not copied again.
                            if (!System.IO.File.Exists(destinationFilename))
                                System.IO.File.Copy(thumbImage.ImageURL, destinationFilename);
                            string thumbImageURL = string.Empty;
                            thumbImageURL = ThumbnailTempDirectoryName.Replace("\\", "/") + "/" + filename;
                            ThumbImage.ImageUrl = "~/" + thumbImageURL;
                        }
                        else
                            ThumbImage.ImageUrl = "~/Images/DefaultTNLarge.bmp";
                    }
                    catch (System.Exception exc)
                    {
                        // Errors while preparing the image are wrapped, published through the
                        // exception manager and swallowed, so the page labels and arrows below
                        // still update while ThumbImage keeps whatever URL it already had.
                        try
                        {
                            throw new PSWSFatalException("Error setting thumbnail image url", exc);
                        }
                        catch (System.Exception exc1)
                        {
                            Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager.Publish(exc1);
                        }
                    }

                    // Page text is one-based; for example, index 2 of 5 shows 3 and /5. Previous
                    // is enabled past the first image and Next is disabled at the last.
                    int currIndex = PDFThumbNails_.CurrentThumbNailImageIndex;
                    CurrentPageLbl.Text = (currIndex + 1).ToString();
                    TotalPagesLbl.Text = "/" + PDFThumbNails_.ThumbNailImageCount.ToString();

                    if (currIndex > 0)
                    {
                        PrevPDFPageImgBtn.Enabled = true;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeft.gif";
                    }
                    else
                    {
                        PrevPDFPageImgBtn.Enabled = false;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayed.gif";
                    }
                    if (currIndex == PDFThumbNails_.ThumbNailImageCount - 1)
                    {
                        NextPDFPageImgBtn.Enabled = false;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayed.gif";
                    }
                    else
                    {
                        NextPDFPageImgBtn.Enabled = true;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRight.gif";
                    }
                }
            }
            catch (System.Exception e)
            {
                // if update thumbnail exception, blank image on screen
                ThumbImage.ImageUrl = string.Empty;
                throw new PSWSFatalException("Failed to update the thumbnail image", e);
            }
            finally
            {
                // Reverts impersonation on every path, including after a thrown exception, so the
                // rest of the request runs under the identity it had before.
                if (ctxt != null)
                    ctxt.Undo();
                ctxt = null;
            }
        }

        /// <summary>
        /// Swaps in the blank image and clears the link, so a hidden properties link carries no
        /// target.
        /// </summary>
        public void HidePropertiesIcon()
        {
            try
            {
                FilePropertiesLinkBtn.ImageUrl = "~/Images/BlankProp.GIF";
                FilePropertiesLinkBtn.NavigateUrl = "";
                FilePropertiesLinkBtn.Visible = false;
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to hide the properties icon", exc);
            }
        }

        /// <summary>
        /// Sets the info icon but leaves NavigateUrl untouched; AttachPDFThumbNails opens
        /// properties through the link's onclick script.
        /// </summary>
        public void ShowPropertiesIcon()
        {
            try
            {
                FilePropertiesLinkBtn.ImageUrl = "~/Images/InfoIcon.gif";
                FilePropertiesLinkBtn.Visible = true;
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to hide the properties icon", exc);
            }
        }

        /// <summary>
        /// Hides the arrows, page box and total label together; ShowNavigationPanel reverses this,
        /// and it is what makes them visible again after a secured file.
        /// </summary>
        public void HideNavigationPanel()
        {
            try
            {
                PrevPDFPageImgBtn.Visible = false;
                CurrentPageLbl.Visible = false;
                TotalPagesLbl.Visible = false;
                NextPDFPageImgBtn.Visible = false;
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to hide the navigation panel", exc);
            }
        }

        public void ShowNavigationPanel()
        {
            try
            {
                PrevPDFPageImgBtn.Visible = true;
                CurrentPageLbl.Visible = true;
                TotalPagesLbl.Visible = true;
                NextPDFPageImgBtn.Visible = true;
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to hide the navigation panel", exc);
            }
        }

        /// <summary>
        /// Looks the key up through ResourceAssistant and returns the value as the assistant gives
        /// it; any failure is wrapped in PSWSFatalException.
        /// </summary>
        private string GetResourceString(string resourceKey)
        {
            string stringResource = string.Empty;

            try
            {
                stringResource = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to retrieve the resource string", exc);
            }

            return stringResource;
        }

        // Delegate event
        protected virtual void OnUpdateThumbNailEvent(EventArgs e)
        {
            // Subscribers are skipped while the control is hidden, and the event carries empty
            // EventArgs.
            if ((UpdateThumbNailEvent != null) && (this.Visible == true))
            {
                UpdateThumbNailEvent(this, e);
            }
        }

        // Event Handlers
        protected void PrevPDFPageImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            // Raises UpdateThumbNailEvent first, so subscribers run before the previous page is
            // fetched and shown; the Next handler below uses the same order.
            try
            {
                EventArgs args = new EventArgs();
                OnUpdateThumbNailEvent(args);
                DisplayPreviousThumbNailImage();
            }
            catch (System.Exception exc)
            {

                throw new PSWSFatalException("Failed to handle PrevPDFPageImgBtn Click event", exc);
            }
        }

        protected void NextPDFPageImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                EventArgs args = new EventArgs();
                OnUpdateThumbNailEvent(args);
                DisplayNextThumbNailImage();
            }
            catch (System.Exception exc)
            {

                throw new PSWSFatalException("Failed to handle NextPDFPageImgBtn Click event", exc);
            }
        }

        protected void GoBtn_Click(object sender, EventArgs e)
        {
            // Only resets the page box text to 0; no image is fetched here.
            CurrentPageLbl.Text = "0";
        }

        protected void CurrentPageLbl_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Right-aligns the page number; the exact type and identity checks make the
                // handler ignore any other sender, and errors are ignored so rendering continues.
                if ((sender != null) && (sender.GetType() == typeof(System.Web.UI.WebControls.TextBox)))
                {
                    System.Web.UI.WebControls.TextBox tb = (System.Web.UI.WebControls.TextBox)sender;
                    if (tb == CurrentPageLbl)
                    {
                        tb.Attributes.CssStyle.Add("text-align", "right");
                    }
                }
            }
            catch { }
        }

        protected void CurrentPageLbl_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The box text is read before the event is raised. Text that is not an integer is
                // left as typed and no image changes; numbers are range-checked in
                // DisplayThumbNailImageAt.
                string strVal = CurrentPageLbl.Text;
                EventArgs args = new EventArgs();
                OnUpdateThumbNailEvent(args);

                int pageNum = 0;
                if (int.TryParse(strVal, out pageNum))
                    DisplayThumbNailImageAt(pageNum);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to handle the Current Page Changed event", exc);
            }
        }

        protected void TotalPagesLbl_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Runs only for a standalone control and only for TotalPagesLbl itself; errors are
                // ignored so rendering continues.
                if (standAloneControl_ && (sender != null) && (sender.GetType() == typeof(System.Web.UI.WebControls.Label)))
                {
                    System.Web.UI.WebControls.Label lb = (System.Web.UI.WebControls.Label)sender;
                    if (lb == TotalPagesLbl)
                    {
                        // This script locates the padding element on the page and widens it to cover the thumb-nail panels side boarder
                        string tmp = "<script language='javascript'>" +
                                        "var td = document.getElementById(\"TotalPagesTD\");" +
                                        "if (td != null) {td.style = \"width: 45px; padding-left: 3px; border-bottom-width: 1px; border-top-width: 1px;" +
                                            "border-left-width: 0px; border-right-width: 0px; border-color: Black; border-style: solid;" +
                                            "padding-bottom:1px\";}" +
                                     "</script>";
                        Response.Write(tmp);
                    }
                }
            }
            catch { }
        }

        protected void OnPropertyLink_PreRender(object sender, EventArgs e)
        {
            try
            {
                if ((sender != null) && (sender.GetType() == typeof(System.Web.UI.WebControls.HyperLink)))
                {
                    System.Web.UI.WebControls.HyperLink hl = (System.Web.UI.WebControls.HyperLink)sender;

                    // Generate the tooltip:
                    //  Take the string "ToolTip" + ctrl.ID  (where ctrl.ID is the Image ID)
                    //   - this will return the required resource key
                    string resourceKey = "ToolTip";
                    // For example, ID FilePropertiesLinkBtn gives the key
                    // ToolTipFilePropertiesLinkBtn.
                    resourceKey += hl.ID;
                    hl.ToolTip = GetResourceString(resourceKey);

                    // change cursor when file navigation is permitted
                    if (allowFileNavigation_)
                    {
                        // The browser test matches a type containing ie with major version 5 and
                        // minor version 0.5; every other browser gets the standard pointer cursor.
                        if (Request.Browser.Type.ToLower().Contains("ie") &&
                            Request.Browser.MajorVersion == 5 &&
                            Request.Browser.MinorVersion == 0.5)
                        {
                            // IE v5.5
                            hl.Attributes.CssStyle.Add("cursor", "hand");
                        }
                        else
                        {
                            // all other browsers and versions
                            hl.Attributes.CssStyle.Add("cursor", "pointer");
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to render Hyperlink control", exc);
            }
        }

        protected void OnThumbImage_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Needs an attached object because the cursor depends on IsSecured; with none, the
                // image keeps its default cursor.
                if ((PDFThumbNails_ != null) && (sender != null) && (sender.GetType() == typeof(System.Web.UI.WebControls.Image)))
                {
                    System.Web.UI.WebControls.Image im = sender as System.Web.UI.WebControls.Image;

                    // change cursor when file navigation is permitted
                    if (!PDFThumbNails_.IsSecured && allowFileNavigation_)
                    {
                        if (Request.Browser.Type.ToLower().Contains("ie") &&
                            Request.Browser.MajorVersion == 5 &&
                            Request.Browser.MinorVersion == 0.5)
                        {
                            // IE v5.5
                            im.Attributes.CssStyle.Add("cursor", "hand");
                        }
                        else
                        {
                            // all other browsers and versions
                            im.Attributes.CssStyle.Add("cursor", "pointer");
                        }
                    }
                    else
                    {
                        // don't change cursor
                        im.Attributes.CssStyle.Add("cursor", "auto");
                    }
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to render Hyperlink control", exc);
            }
        }

        protected void Control_Prerender(object sender, System.EventArgs e)
        {
            try
            {
                // Only ImageButton senders get a tooltip, keyed ToolTip plus ID, so
                // PrevPDFPageImgBtn reads ToolTipPrevPDFPageImgBtn; other types are left alone,
                // and a null sender throws at GetType and is wrapped.
                string resourceKey = "ToolTip";
                System.Type t = sender.GetType();
                if (t == typeof(System.Web.UI.WebControls.ImageButton))
                {
                    System.Web.UI.WebControls.ImageButton imgBtn = (System.Web.UI.WebControls.ImageButton)sender;
                    resourceKey += imgBtn.ID;
                    imgBtn.ToolTip = GetResourceString(resourceKey);
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("(PSWShare Web UI) Failed to render control", exc);
            }
        }
    }
}
