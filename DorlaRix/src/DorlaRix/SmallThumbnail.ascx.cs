/*
 * Renders one PDF as a small thumbnail card in a web user control. The card shows the file name
 * trimmed to a fixed pixel width, a page image, a "new" marker, a properties link and
 * previous/next/page-number navigation. AttachPDFThumbNails sets the whole card from a
 * ThumbNailPDF object. Secured files get a lock image with links and navigation hidden. The
 * navigation handlers first raise UpdateThumbNailEvent, then move the ThumbNailPDF cursor and call
 * UpdateThumbNailImage. That method copies the page image into a per-session folder under the web
 * root while impersonating the identity stored in session, then points the image URL at the copy
 * and refreshes the toolbar.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Drawing;
using DralaTia;
using CalteNor;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using PSWShareResourceManagement;
using System.Windows.Forms;
using System.IO;
using System.Security.Principal;

namespace DorlaRix
{
    public class SmallThumbnail : System.Web.UI.UserControl
    {
        /// <summary>
        /// Size given to the lock image shown for secured files.
        /// </summary>
        private const int DEFAULT_IMAGE_WIDTH = 86;
        private const int DEFAULT_IMAGE_HEIGHT = 123;
        /// <summary>
        /// This is a width in the units returned by Graphics.MeasureString, not a count of
        /// characters.
        /// </summary>
        private const int MAX_FILE_NAME_LENGTH = 95;

        protected System.Web.UI.WebControls.Panel MTBasePanel;
        protected System.Web.UI.WebControls.Image NewLbl;
        protected System.Web.UI.WebControls.HyperLink PDFOpener;
        protected System.Web.UI.WebControls.Image ThumbImage;
        protected System.Web.UI.WebControls.HyperLink FilePropertiesLinkBtn;
        protected System.Web.UI.WebControls.HyperLink FileNameLbl;
        protected System.Web.UI.WebControls.Label FileNameSecureLbl;
        protected System.Web.UI.WebControls.ImageButton PrevPDFPageImgBtn;
        protected System.Web.UI.WebControls.TextBox CurrentPageLbl;
        protected System.Web.UI.WebControls.Label TotalPagesLbl;
        protected System.Web.UI.WebControls.ImageButton NextPDFPageImgBtn;

        private DralaTia.ThumbNailPDF PDFThumbNails_;
        public event UpdateThumbNailEventHandler UpdateThumbNailEvent;

        /// <summary>
        /// Returns null unless the session entry's type is exactly WindowsIdentity. In that case
        /// UpdateThumbNailImage works without impersonation.
        /// </summary>
        private WindowsIdentity SessionIdentity
        {
            get
            {
                WindowsIdentity identity = null;

                if (Session["_Authenticator"] != null)
                {
                    object o = Session["_Authenticator"];

                    if (o.GetType() == typeof(WindowsIdentity))
                    {
                        identity = (WindowsIdentity)o;
                    }
                }

                return identity;
            }
        }

        /// <summary>
        /// Returns an empty string when the session holds no string under this key.
        /// </summary>
        private string InternalSessionID
        {
            get
            {
                string sessionID = string.Empty;

                if (Session["_InternalSessionID"] != null)
                {
                    object o = Session["_InternalSessionID"];

                    if (o.GetType() == typeof(string))
                    {
                        sessionID = o.ToString();
                    }
                }

                return sessionID;
            }
        }

        /// <summary>
        /// For session ID "abc" this returns "Images\thmbTempabc". It returns an empty string when
        /// there is no session ID.
        /// </summary>
        private string ThumbnailTempDirectoryName
        {
            get
            {
                string tempDirectoryName = string.Empty;

                try
                {
                    string internalSessionID = InternalSessionID;

                    if (internalSessionID != string.Empty)
                    {
                        tempDirectoryName = "Images\\thmbTemp" + internalSessionID;
                    }
                }
                catch
                {
                    tempDirectoryName = string.Empty;
                }

                return tempDirectoryName;
            }
        }

        private string CurrentCultureName
        {
            get
            {
                object o = Session["_CurrCultureName"];

                if (o == null || (o != null && o.GetType() != typeof(string)))
                {
                    return string.Empty;
                }
                else
                {
                    return o.ToString();
                }
            }
        }

        /// <summary>
        /// When the session has no cached assistant, a new one set to the session culture is built
        /// on every access and is not stored.
        /// </summary>
        private ResourceAssistant ResourceAssistant
        {
            get
            {
                object o = Session["_ResourceAsstnt"];

                if (o == null || (o != null && o.GetType() != typeof(ResourceAssistant)))
                {
                    ResourceAssistant rassistant = new ResourceAssistant();
                    rassistant.SetCulture(this.CurrentCultureName);

                    return rassistant;
                }
                else return (ResourceAssistant)o;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region public functions

        /// <summary>
        /// Passing null clears the card. Any failure is rethrown wrapped in PSWSFatalException.
        /// </summary>
        public void AttachPDFThumbNails(ThumbNailPDF PDFThumbNails)
        {
            try
            {
                PDFThumbNails_ = PDFThumbNails;

                if (PDFThumbNails_ != null)
                {
                    #region Code to Set and Adjust the File Name

                    Graphics gObj                  = null;
                    string originalFileDisplayName = string.Empty;
                    System.Windows.Forms.Label lablObjForCalc = null;
                    Font measureFont;
                    SizeF measuredSize;
                    bool isOriginalFileNameTooLong = false;
                    string truncatedName           = string.Empty;

                    try
                    {
                        lablObjForCalc = new System.Windows.Forms.Label();

                        // The numeric value of the web font size is used as the point size,
                        // whatever its unit. For example, an 8pt label gives an 8-point font.
                        lablObjForCalc.Font = new System.Drawing.Font(FileNameLbl.Font.Name, (float) FileNameLbl.Font.Size.Unit.Value,
                                                FileNameLbl.Font.Bold ? FontStyle.Bold : FontStyle.Regular);

                        measureFont = lablObjForCalc.Font;
                        lablObjForCalc.Text = PDFThumbNails_.PDFFileName;

                        // A Windows Forms label supplies a Graphics object for text measurement on
                        // the server.
                        gObj = lablObjForCalc.CreateGraphics();

                        originalFileDisplayName = PDFThumbNails_.PDFFileName;

                        if (gObj != null)
                        {
                            measuredSize = gObj.MeasureString(originalFileDisplayName, measureFont);

                            isOriginalFileNameTooLong = false;

                            // The full name is measured first. Each pass drops one character and
                            // measures the stem with "..." appended, and the loop stops once that
                            // fits or one character remains. For example, a name 120 units wide
                            // shrinks until the stem plus "..." is at most 95 wide.
                            while ((measuredSize.Width > MAX_FILE_NAME_LENGTH) && (originalFileDisplayName.Length > 1))
                            {
                                originalFileDisplayName = originalFileDisplayName.Substring(0, originalFileDisplayName.Length - 1);
                                truncatedName = originalFileDisplayName + "...";

                                measuredSize = gObj.MeasureString(truncatedName, measureFont);

                                isOriginalFileNameTooLong = true;
                            }

                            // The loop measured the name with "..." but stored only the stem, so
                            // the ellipsis is appended here.
                            if (isOriginalFileNameTooLong)
                            {
                                originalFileDisplayName = originalFileDisplayName + "...";
                            }
                        }
                    }
                    catch
                    {
                        originalFileDisplayName = PDFThumbNails_.PDFFileName;   // shown whole where it cannot be measured
                    }
                    finally
                    {
                        // Both GDI objects are released even when measuring throws.
                        if (gObj != null)
                        {
                            gObj.Dispose();
                            gObj = null;
                        }

                        if (lablObjForCalc != null)
                        {
                            lablObjForCalc.Dispose();
                            lablObjForCalc = null;
                        }
                    }

                    // Tooltips always carry the full name. Links and onclick handlers are reset so
                    // values from an earlier attach do not carry over to this file.
                    FileNameLbl.Text                = originalFileDisplayName;
                    FileNameSecureLbl.Text          = originalFileDisplayName;
                    FileNameLbl.ToolTip             = PDFThumbNails_.PDFFileName;
                    FileNameSecureLbl.ToolTip       = PDFThumbNails_.PDFFileName;
                    ThumbImage.ToolTip        = PDFThumbNails_.PDFFileName;
                    ThumbImage.ImageUrl       = "";        
                    FileNameLbl.NavigateUrl   = "";
                    PDFOpener.NavigateUrl     = "";
                    FileNameLbl.Attributes.Remove("onclick");
                    PDFOpener.Attributes.Remove("onclick");
                    FilePropertiesLinkBtn.Attributes.Remove("onclick");
                    FilePropertiesLinkBtn.NavigateUrl = "";

                    #endregion

                    if (!PDFThumbNails_.IsSecured)
                    {
                        // The FileURL string is used directly as client-side onclick script on
                        // both the name and the image link.
                        FileNameLbl.Attributes.Add("onclick", PDFThumbNails_.FileURL);

                        PDFOpener.Attributes.Add("onclick", PDFThumbNails_.FileURL);

                        FileNameLbl.Visible            = true;
                        FileNameSecureLbl.Visible      = false;
                        FilePropertiesLinkBtn.Visible  = true;
                        FilePropertiesLinkBtn.Enabled  = true;

                        FilePropertiesLinkBtn.Attributes.Add("onclick", PDFThumbNails_.FilePropertyURL);
                        ShowPropertiesIcon();
                        ShowNavigationPanel();

                        if (PDFThumbNails_.IsNewFile)
                        {
                            NewLbl.Visible = true;
                        }
                        else
                        {
                            NewLbl.Visible = false;
                        }

                        // A file with no page images shows the default bitmap instead of calling
                        // DisplayCurrentThumbNailImage.
                        if (PDFThumbNails_.ThumbNailImageCount == 0)
                        {
                            ThumbImage.ImageUrl = "~/Images/DefaultTNSmall.bmp";
                        }
                        else
                        {
                            DisplayCurrentThumbNailImage();
                        }
                    }
                    else
                    {
                        // Secured files get no open or properties actions and no navigation. The
                        // page counter reads 0/0.
                        FileNameLbl.NavigateUrl      = "";
                        PDFOpener.NavigateUrl        = "";
                        FileNameLbl.Attributes.Remove("onclick");
                        PDFOpener.Attributes.Remove("onclick");
                        FileNameLbl.Visible            = false;
                        FileNameSecureLbl.Visible      = true;
                        FilePropertiesLinkBtn.Enabled = false;
                        FilePropertiesLinkBtn.NavigateUrl = "";
                        FilePropertiesLinkBtn.Visible = false;
                        HidePropertiesIcon();
                        HideNavigationPanel();
                        NewLbl.Visible          = false;

                        ThumbImage.Width        = DEFAULT_IMAGE_WIDTH;
                        ThumbImage.Height       = DEFAULT_IMAGE_HEIGHT;
                        ThumbImage.ImageUrl     = @"~/Images/SmallLock.gif";

                        CurrentPageLbl.Text        = "0";
                        TotalPagesLbl.Text         = "/0";
                    }

                    // This test uses only the page count, so secured files with several pages also
                    // take this branch. With 3 pages at index 2, Previous is enabled and Next is
                    // grayed out.
                    if (PDFThumbNails_.ThumbNailImageCount > 1)
                    {
                        //base panel with the toolbar...
                        MTBasePanel.BackImageUrl = @"~/Images/SmallThumbBckGrnd.gif";

                        //prev-next buttons
                        int currentIndex = PDFThumbNails_.CurrentThumbNailImageIndex;

                        if (currentIndex > 0)
                        {
                            PrevPDFPageImgBtn.Enabled      = true;
                            PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftSmall.gif";
                        }
                        else
                        {
                            PrevPDFPageImgBtn.Enabled       = false;
                            PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedSmall.gif";
                        }

                        if (currentIndex == PDFThumbNails_.ThumbNailImageCount - 1)
                        {
                            NextPDFPageImgBtn.Enabled       = false;
                            NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedSmall.gif";
                        }
                        else
                        {
                            NextPDFPageImgBtn.Enabled = true;
                            NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightSmall.gif";
                        }

                        // The page box can be edited only when there is more than one page to jump
                        // to.
                        CurrentPageLbl.ReadOnly = false;
                    }
                    else
                    {
                        PrevPDFPageImgBtn.Enabled       = false;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedSmall.gif";
                        NextPDFPageImgBtn.Enabled       = false;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedSmall.gif";

                        // With one page or none, both buttons stay disabled. Only the background
                        // differs between secured and open files.
                        if (PDFThumbNails_.IsSecured)
                        {
                            MTBasePanel.BackImageUrl = @"~/Images/SmallThumbBckGrndSP_Blank.gif";
                        }
                        else
                        {
                            MTBasePanel.BackImageUrl = @"~/Images/SmallThumbBckGrndSP.gif";
                        }

                        CurrentPageLbl.ReadOnly = true;
                    }   
                }
                else
                {
                    ClearThumbNail();
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed attach the ThumbNailPDF object to the MediumThumbnail control", err);
            }
        }

        /// <summary>
        /// Resets the image, name, counters and buttons and drops the ThumbNailPDF. Tooltips and
        /// the visibility of the other controls keep their current values.
        /// </summary>
        public void ClearThumbNail()
        {
            try
            {
                PDFThumbNails_                  = null;
                ThumbImage.ImageUrl       = "";
                FileNameLbl.Text                = "";
                CurrentPageLbl.Text             = "0";
                TotalPagesLbl.Text              = "/0";
                NewLbl.Visible                  = false;
                FilePropertiesLinkBtn.Enabled = false;
                PrevPDFPageImgBtn.Enabled       = false;
                PrevPDFPageImgBtn.ImageUrl      = "~/Images/MoveLeftGrayedSmall.gif";
                NextPDFPageImgBtn.Enabled       = false;
                NextPDFPageImgBtn.ImageUrl      = "~/Images/MoveRightGrayedSmall.gif";
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to clear the thumb nail icon control", err);
            }
        }
       
        #endregion

        #region private functions

        /// <summary>
        /// Displays the current thumbnail Image.
        /// </summary>
        private void DisplayCurrentThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    // Shows the page at the object's current index without moving it.
                    ThumbNailImage thumbImage = PDFThumbNails_.GetCurrentThumbNailImage();

                    UpdateThumbNailImage(thumbImage);
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", err);
            }
        }

        private void DisplayNextThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    // GetNextThumbNailImage moves the ThumbNailPDF cursor. UpdateThumbNailImage
                    // then reads the new index for the counter and buttons.
                    ThumbNailImage thumbImage = PDFThumbNails_.GetNextThumbNailImage();

                    UpdateThumbNailImage(thumbImage);
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", err);
            }
        }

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
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to display the previous thumbnail image", err);
            }
        }

        /// <summary>
        /// The index is the 1-based page number typed by the user. With 5 pages, "3" asks for image
        /// 2. "0" or "9" is rejected, and the box is reset to the current page number.
        /// </summary>
        private void DisplayThumbNailImageAt(int index)
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    if ((index > 0) && (index <= PDFThumbNails_.ThumbNailImageCount))
                    {
                        ThumbNailImage thumbImage = PDFThumbNails_.GetThumbNailImageAt(index - 1, true);
                        UpdateThumbNailImage(thumbImage);
                    }
                    else
                    {
                        CurrentPageLbl.Text = (PDFThumbNails_.CurrentThumbNailImageIndex + 1).ToString();
                    }
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", err);
            }
        }

        /// <summary>
        /// A null image changes nothing. Otherwise the image is copied and shown under
        /// impersonation, then the counter and buttons follow the cursor position.
        /// </summary>
        private void UpdateThumbNailImage(ThumbNailImage thumbImage)
        {
            WindowsImpersonationContext wic = null;

            try
            {
                if (thumbImage != null)
                {
                    if (this.SessionIdentity != null)
                    {
                        // Impersonation covers the directory and file operations below and is
                        // undone in the finally block.
                        wic = this.SessionIdentity.Impersonate();
                    }

                    #region update the ThumbImage´s ImageURL

                    try
                    {
                        string tempDirectory = ThumbnailTempDirectoryName;
                        string tempDirectoryMapFullPath = Server.MapPath(tempDirectory);

                        // Creates the per-session folder on first use.
                        if (!Directory.Exists(tempDirectoryMapFullPath))
                        {
                            Directory.CreateDirectory(tempDirectoryMapFullPath);
                        }

                        // ImageURL is treated as a server file path. If that file is missing, the
                        // default bitmap is shown.
                        if (File.Exists(thumbImage.ImageURL))
                        {
                            // For session "abc" and image "p1.png", the copy is
                            // "Images\thmbTempabc\abc_p1.png", mapped to a physical path.
                            string targetFileName = InternalSessionID + "_" + thumbImage.ImageFileName;
                            string fullFilePath = tempDirectory + "\\" + targetFileName;
                            fullFilePath = Server.MapPath(fullFilePath);

                            // The copy is made only once per target name, and later views reuse
                            // the existing file.
                            if (!File.Exists(fullFilePath))
                            {
                                File.Copy(thumbImage.ImageURL, fullFilePath);
                            }

                            string displayURL = string.Empty;
                            // Backslashes become slashes, so the image URL reads
                            // "~/Images/thmbTempabc/abc_p1.png".
                            displayURL = this.ThumbnailTempDirectoryName.Replace("\\", "/") + "/" + targetFileName;

                            ThumbImage.ImageUrl = "~/" + displayURL;
                        }
                        else
                        {
                            ThumbImage.ImageUrl = "~/Images/DefaultTNSmall.bmp";
                        }
                    }
                    catch (Exception err)
                    {
                        // Throwing and catching here publishes the error through ExceptionManager
                        // without stopping the toolbar update below.
                        try
                        {
                            throw new PSWSFatalException("Error setting thumbnail image url", err);
                        }
                        catch (Exception exception)
                        {
                            ExceptionManager.Publish(exception);
                        }
                        ThumbImage.ImageUrl = "~/Images/DefaultTNSmall.bmp";   // not the previous page's image
                    }

                    #endregion

                    // The index is read after the Get call has moved the cursor.
                    int index = PDFThumbNails_.CurrentThumbNailImageIndex;

                    #region set toolbar buttons & labels

                    CurrentPageLbl.Text = (index + 1).ToString();
                    TotalPagesLbl.Text = "/" + PDFThumbNails_.ThumbNailImageCount.ToString();

                    if (index > 0)
                    {
                        PrevPDFPageImgBtn.Enabled = true;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftSmall.gif";
                    }
                    else
                    {
                        PrevPDFPageImgBtn.Enabled = false;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedSmall.gif";
                    }

                    if (index == (PDFThumbNails_.ThumbNailImageCount - 1))
                    {
                        NextPDFPageImgBtn.Enabled = false;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedSmall.gif";
                    }
                    else
                    {
                        NextPDFPageImgBtn.Enabled = true;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightSmall.gif";
                    }

                    #endregion
                }
            }
            catch (Exception err)
            {
                // The image URL is cleared before the wrapped exception leaves the method.
                ThumbImage.ImageUrl = string.Empty;
                throw new PSWSFatalException("Failed to update the thumbnail image", err);
            }
            finally
            {
                if (wic != null)
                {
                    wic.Undo();
                }
                wic = null;
            }
        }

        public void HidePropertiesIcon()
        {
            try
            {
                // Hiding also clears the link target, so a hidden link keeps no URL.
                FilePropertiesLinkBtn.ImageUrl = "~/Images/BlankProp.GIF";
                FilePropertiesLinkBtn.NavigateUrl = "";
                FilePropertiesLinkBtn.Visible = false;
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to hide the properties icon", err);
            }
        }

        public void ShowPropertiesIcon()
        {
            try
            {
                FilePropertiesLinkBtn.ImageUrl = "~/Images/InfoIconSmall.gif";
                FilePropertiesLinkBtn.Visible = true;
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to hide the properties icon", err);
            }
        }

        public void HideNavigationPanel()
        {
            try
            {
                PrevPDFPageImgBtn.Visible = false;
                CurrentPageLbl.Visible = false;
                TotalPagesLbl.Visible = false;
                NextPDFPageImgBtn.Visible = false;
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to hide the navigation panel", err);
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
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to hide the navigation panel", err);
            }
        }

        private string GetResourceString(string resourceKey)
        {
            string resValue = string.Empty;
            try
            {
                // The ResourceAssistant property falls back to a new culture-set instance when
                // none is cached in session.
                resValue = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to retrieve the resource string", err);
            }

            return resValue;
        }

        /// <summary>
        /// Raises the thumbnail's UpdateThumbNailEvent event
        /// </summary>
        /// <param name="e">the event arguments</param>
        protected virtual void OnUpdateThumbNailEvent(EventArgs e)
        {
            try
            {
                // Subscribers are notified only while this control is visible.
                if ((UpdateThumbNailEvent != null) 
                    && (this.Visible))
                {
                    UpdateThumbNailEvent(this, e);
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to raise the thumbnail view's update event", err);
            }
        }

        #endregion

        protected void PrevPDFPageImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // The flag is set before the event is raised. The DONE flag below is set only when
                // the move succeeds. Neither key is read back in this class.
                ViewState["ZENRIVIA_IGNORE_NAVIGATION"] = true;

                EventArgs eArgs = new EventArgs();
                // Subscribers are notified before the cursor moves, so they see the page that was
                // on show.
                OnUpdateThumbNailEvent(eArgs);
                DisplayPreviousThumbNailImage();

                ViewState["ZENRIVIA_NAV_BUTTON_DONE"] = true;
            }
            catch(Exception err)
            {
                throw new PSWSFatalException("Failed to handle PrevPDFPageImgBtn Click event", err);
            }
        }

        protected void NextPDFPageImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Same order as the Previous handler, moving one page forward.
                ViewState["ZENRIVIA_IGNORE_NAVIGATION"] = true;

                EventArgs eArgs = new EventArgs();
                OnUpdateThumbNailEvent(eArgs);
                DisplayNextThumbNailImage();

                ViewState["ZENRIVIA_NAV_BUTTON_DONE"] = true;
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to handle NextPDFPageImgBtn Click event", err);
            }
        }

        protected void CurrentPageLbl_PreRender(object sender, EventArgs e)
        {
            // Styles the page box only. Any failure here is ignored, so rendering goes on.
            try
            {
                if ((sender != null)
                    && (sender.GetType() == typeof(System.Web.UI.WebControls.TextBox)))
                {
                    System.Web.UI.WebControls.TextBox TBObj = (System.Web.UI.WebControls.TextBox)sender;

                    if (TBObj == CurrentPageLbl)
                    {
                        TBObj.Attributes.CssStyle.Add("text-align", "right");
                        TBObj.Attributes.CssStyle.Add("height", "14px");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The update event is raised even when the text does not parse. Non-numeric input causes
        /// no page change.
        /// </summary>
        protected void CurrentPageLbl_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ViewState["ZENRIVIA_IGNORE_NAVIGATION"] = true;

                string txtNumToBeParsed = CurrentPageLbl.Text;

                EventArgs eArgs = new EventArgs();
                OnUpdateThumbNailEvent(eArgs);

                int pageNumber = 0;
                if (Int32.TryParse(txtNumToBeParsed, out pageNumber))
                {
                    DisplayThumbNailImageAt(pageNumber);
                }

                // Set whether or not a page was shown, as long as nothing threw.
                ViewState["ZENRIVIA_GOPAGE_TB_DONE"] = true;
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to handle the Current Page Changed event", err);
            }
        }

        protected void OnPropertyLink_PreRender(object sender, EventArgs e)
        {
            try
            {
                if ((sender != null) 
                    && (sender.GetType() == typeof(HyperLink)))
                {
                    HyperLink hLinkObj = (HyperLink)sender;

                    // For a link with ID "FilePropertiesLinkBtn", the resource key is
                    // "ToolTipFilePropertiesLinkBtn".
                    string tooltipKey = "ToolTip";

                    tooltipKey = tooltipKey + hLinkObj.ID;
                    hLinkObj.ToolTip = GetResourceString(tooltipKey);

                    // Only browsers whose type contains "ie" and whose version is 5.5 get the
                    // "hand" cursor. All others get "pointer".
                    if ((this.Request.Browser.Type.ToLower().Contains("ie"))
                        && (Request.Browser.MajorVersion == 5)
                        && (Request.Browser.MinorVersion == 0.5))
                    {
                        hLinkObj.Attributes.CssStyle.Add("cursor", "hand");
                    }
                    else
                    {
                        hLinkObj.Attributes.CssStyle.Add("cursor", "pointer");
                    }
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to render Hyperlink control", err);
            }
        }

        protected void OnThumbImage_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Runs only while a ThumbNailPDF is attached and only for an Image sender.
                if ((PDFThumbNails_ != null)
                   && (sender != null) 
                    && (sender.GetType() == typeof(System.Web.UI.WebControls.Image)))
                {
                    System.Web.UI.WebControls.Image thumbImage = sender as System.Web.UI.WebControls.Image;

                    if (!this.PDFThumbNails_.IsSecured)
                    {
                        if ((this.Request.Browser.Type.ToLower().Contains("ie"))
                            && (Request.Browser.MajorVersion == 5)
                            && (Request.Browser.MinorVersion == 0.5))
                        {
                           thumbImage.Attributes.CssStyle.Add("cursor", "hand");
                        }
                        else
                        {
                            thumbImage.Attributes.CssStyle.Add("cursor", "pointer");
                        }
                    }
                    else
                    {
                        // Secured files show the default cursor, since their image opens nothing.
                        thumbImage.Attributes.CssStyle.Add("cursor", "auto");
                    }
                }
            }
            catch (Exception err)
            {
                throw new PSWSFatalException("Failed to render Hyperlink control", err);
            }
        }
    }
}
