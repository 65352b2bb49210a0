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
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using CalteNor;
using DralaTia;
using PSWShareResourceManagement;

namespace DorlaRix
{
    /// <summary>
    /// MediumThumbNail
    /// </summary>
    public class MediumThumbnail: System.Web.UI.UserControl
    {
        #region Constants
        private const int DEFAULT_IMAGE_WIDTH = 144;
        private const int DEFAULT_IMAGE_HEIGHT = 204;
        private const int MAX_FILE_NAME_LENGTH = 150;
        #endregion

        #region Page Controls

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
        #endregion

        #region Fields
        private ThumbNailPDF PDFThumbNails_;
        #endregion

        #region Events
        // Declare the event
        public event UpdateThumbNailEventHandler UpdateThumbNailEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Get the cached identity reference from the session
        /// </summary>
        private WindowsIdentity SessionIdentity
        {
            get
            {
                // Only an object whose type is exactly WindowsIdentity is accepted. A missing
                // entry, a subclass or any other type gives null, and then no impersonation takes
                // place.
                WindowsIdentity windowsId = null;
                if (Session["_Authenticator"] != null)
                {
                    Object authObj = Session["_Authenticator"];
                    if (authObj.GetType() == typeof(WindowsIdentity))
                    {
                        windowsId = (WindowsIdentity)authObj;
                    }
                }
                return windowsId;
            }
        }

        /// <summary>
        /// Get the internal user session ID
        /// </summary>
        private String InternalSessionID
        {
            get
            {
                // An empty string means there is no usable session ID. ThumbnailTempDirectoryName
                // then returns an empty name too.
                String internalSID = String.Empty;
                if (Session["_InternalSessionID"] != null)
                {
                    Object usrIDObj = Session["_InternalSessionID"];
                    if (usrIDObj.GetType() == typeof(String))
                    {
                        internalSID = usrIDObj.ToString();
                    }
                }
                return internalSID;
            }
        }

        private String ThumbnailTempDirectoryName
        {
            get
            {
                String thumbDir = String.Empty;
                try
                {
                    String userSID = InternalSessionID;
                    if (userSID != String.Empty)
                    {
                        // Example: session ID "abc" gives "Images\thmbTempabc". This is relative
                        // to the control's location when passed to Server.MapPath.
                        thumbDir = "Images" + "\\" + "thmbTemp" + userSID;
                    }
                }
                catch
                {
                    thumbDir = String.Empty;
                }
                return thumbDir;
            }
        }

        /// <summary>
        /// Get the current user culture
        /// </summary>
        private String CurrentCultureName
        {
            get
            {
                Object currentCultureNameObj = Session["_CurrCultureName"];
                // A missing or non-string culture gives an empty name. This is what the new
                // ResourceAssistant below is set to.
                if (currentCultureNameObj == null
                    ||
                    (currentCultureNameObj != null
                    && currentCultureNameObj.GetType() != typeof(String))
                )
                {
                    return String.Empty;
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
                if (
                    resourceObj == null
                    ||
                    (resourceObj != null && resourceObj.GetType() != typeof(ResourceAssistant))
                )
                {
                    // A new assistant is built on every call when the session holds none. It is
                    // not stored back into the session.
                    ResourceAssistant resource = new ResourceAssistant();
                    resource.SetCulture(CurrentCultureName);
                    return resource;
                }
                else
                {
                    return (ResourceAssistant)resourceObj;
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        ///  Page load event methods
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Page_UnLoad() - Called when a user control is unloaded from memory.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_UnLoad(object sender, EventArgs e)
        {
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Attach PDFThumb to a thumbnail control
        /// </summary>
        /// <param name="PDFThumbNails">ThumbNailPDF object</param>
        public void AttachPDFThumbNails(ThumbNailPDF PDFThumbNails)
        {
            try
            {
                // Clear screen information
                PDFThumbNails_ = PDFThumbNails;

                // Check that the PDFThumbnails object is not null
                if (PDFThumbNails_ != null)
                {
                    //*** file name label section
                    Graphics grfx = null;
                    string fileName = string.Empty;
                    System.Windows.Forms.Label theLabel = null;

                    try
                    {

                        // A Windows Forms label is created only so that CreateGraphics gives a
                        // surface for MeasureString on the server. It is never shown.
                        theLabel = new System.Windows.Forms.Label();
                        // FileNameLbl.Font.Size.Unit.Value is taken as a point size. A named size
                        // or an unset size gives 0 here, which the Font constructor rejects with
                        // an ArgumentException. The catch below then shows the whole name.
                        theLabel.Font = new System.Drawing.Font(FileNameLbl.Font.Name, (float)FileNameLbl.Font.Size.Unit.Value,
                            FileNameLbl.Font.Bold ? FontStyle.Bold : FontStyle.Regular);

                        Font f = theLabel.Font;

                        theLabel.Text = PDFThumbNails_.PDFFileName;
                        grfx = theLabel.CreateGraphics();

                        fileName = PDFThumbNails_.PDFFileName;

                        // If no Graphics can be obtained, the full name is shown without
                        // truncation.
                        if (grfx != null)
                        {
                            SizeF size = grfx.MeasureString(fileName, f);
                            bool added_dots = false;

                            // The limit is a width in pixels of the rendered text, not a character
                            // count. The first measurement is of the bare name, and later ones
                            // include the "..." suffix. For example, if "QuarterlyReport.pdf" is
                            // too wide, then "QuarterlyReport.pd..." is measured next, then
                            // "QuarterlyReport.p...", and so on until it fits. The loop stops at
                            // one character, so a name that never fits becomes its first character
                            // plus "...". An empty name skips the loop.
                            while (size.Width > MAX_FILE_NAME_LENGTH && fileName.Length > 1)
                            {
                                fileName = fileName.Substring(0, fileName.Length - 1);
                                string fileNameWithDot = fileName + "...";
                                size = grfx.MeasureString(fileNameWithDot, f);
                                added_dots = true;
                            }

                            if (added_dots)
                            {
                                fileName = fileName + "...";
                            }

                        }//if (grfx != null)

                    }
                    catch
                    {
                        fileName = PDFThumbNails_.PDFFileName;   // shown whole where it cannot be measured
                    }
                    finally
                    {
                        // The Graphics and the label both hold native handles. They are released
                        // here on every path, including after a measuring failure.
                        if (grfx != null)
                        {
                            grfx.Dispose();
                            grfx = null;
                        }

                        if (theLabel != null)
                        {
                            theLabel.Dispose();
                            theLabel = null;
                        }
                    }


                    FileNameLbl.Text = fileName;
                    FileNameSecureLbl.Text = fileName;


                    //Sets the tooltip for the buttons
                    FileNameLbl.ToolTip = PDFThumbNails_.PDFFileName;
                    FileNameSecureLbl.ToolTip = PDFThumbNails_.PDFFileName;
                    ThumbImage.ToolTip = PDFThumbNails_.PDFFileName;
                    // Every link, URL and onclick is reset before the secured/unsecured branch.
                    // This stops a control that is re-attached to another file from keeping the
                    // previous file's script or target.
                    ThumbImage.ImageUrl = "";
                    FileNameLbl.NavigateUrl = "";

                    PDFOpener.NavigateUrl = "";
                    FileNameLbl.Attributes.Remove("onclick");
                    PDFOpener.Attributes.Remove("onclick");

                    // Lets clear the onclick attribute from file properties link button
                    FilePropertiesLinkBtn.Attributes.Remove("onclick");
                    FilePropertiesLinkBtn.NavigateUrl = "";

                    if (PDFThumbNails_.IsSecured == false)
                    {
                        // FileURL is used as the onclick script text, not as a navigation URL.
                        FileNameLbl.Attributes.Add("onclick", PDFThumbNails_.FileURL);

                        PDFOpener.Attributes.Add("onclick", PDFThumbNails_.FileURL);
                        FileNameLbl.Visible = true;
                        FileNameSecureLbl.Visible = false;
                        // add the file property link
                        FilePropertiesLinkBtn.Enabled = true;
                        FilePropertiesLinkBtn.Attributes.Add("onclick", PDFThumbNails_.FilePropertyURL);


                        ShowPropertiesIcon();
                        ShowNavigationPanel();

                        // Show/hide the new file image based on the files name to the thumb nail 
                        if (PDFThumbNails_.IsNewFile == true)
                        {
                            NewLbl.Visible = true;
                        }
                        else
                        {
                            NewLbl.Visible = false;
                        }

                        // With no pages, the default image is shown and the page labels are left
                        // as they were.
                        if (PDFThumbNails_.ThumbNailImageCount == 0)
                        {
                            // Set the thumbnail to the message image
                            ThumbImage.ImageUrl = "~/Images/DefaultTNMedium.bmp";
                        }
                        else
                        {
                            // The current index is kept by the ThumbNailPDF object. Re-attaching
                            // the same object shows the page it was last on, not the first page.
                            DisplayCurrentThumbNailImage();
                        }
                    }//if (PDFThumbNails_.IsSecured == false) 
                    else
                    {
						// Clear the URL that the image would point to if it were new
                        FileNameLbl.NavigateUrl = "";

                        PDFOpener.NavigateUrl = "";
                        PDFOpener.Attributes.Remove("onclick");

						FileNameLbl.Attributes.Remove("onclick");

                        FileNameLbl.Visible = false;

                        FileNameSecureLbl.Visible = true;

                        FilePropertiesLinkBtn.Enabled = false;
                        FilePropertiesLinkBtn.NavigateUrl = "";
                        FilePropertiesLinkBtn.Visible = false;

                        HidePropertiesIcon();

                        HideNavigationPanel();

                        NewLbl.Visible = false;
                        // Secured files always use the fixed 144x204 lock image. Paging and
                        // navigation are hidden for them.
                        ThumbImage.Width = DEFAULT_IMAGE_WIDTH;
                        ThumbImage.Height = DEFAULT_IMAGE_HEIGHT;
                        // Secured files get no onclick, no file-properties link and no "new"
                        // marker. Only the name in the plain label and the tooltip stay.
                        ThumbImage.ImageUrl = "~/Images/MediumLock.gif";

                        CurrentPageLbl.Text = "0";
                        TotalPagesLbl.Text = "/0";

                    }

                    // Paging state is set for both secured and unsecured files. It depends only on
                    // the image count and the current index.
                    if (PDFThumbNails_.ThumbNailImageCount > 1)
                    {
                        // Set the background image
                        MTBasePanel.BackImageUrl = "~/Images/MediumThumbBckGrnd.gif";

                        // Set the state of the paging images
                        int curImageIndex = PDFThumbNails_.CurrentThumbNailImageIndex;
                        // With 3 images, index 0 disables Prev and enables Next. Index 2 enables
                        // Prev and disables Next.
                        if (curImageIndex > 0)
                        {
                            PrevPDFPageImgBtn.Enabled = true;
                            PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftMedium.gif";
                        }
                        else
                        {
                            PrevPDFPageImgBtn.Enabled = false;
                            PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedMedium.gif";
                        }
                        if (curImageIndex == (PDFThumbNails_.ThumbNailImageCount - 1))
                        {
                            NextPDFPageImgBtn.Enabled = false;
                            NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedMedium.gif";
                        }
                        else
                        {
                            NextPDFPageImgBtn.Enabled = true;
                            NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightMedium.gif";
                        }

                        CurrentPageLbl.ReadOnly = false;
                    }
                    else
                    {
                        // Since we do not need to display images because there is only one image, disable the images
                        PrevPDFPageImgBtn.Enabled = false;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedMedium.gif";
                        NextPDFPageImgBtn.Enabled = false;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedMedium.gif";

                        // The single-page background differs for secured and unsecured files. For
                        // several pages, one background is used for both.
                        if (PDFThumbNails_.IsSecured)
                        {
                            // Set the background image to secured PDF.
                            MTBasePanel.BackImageUrl = "~/Images/MediumThumbBckGrndSP_Blank.gif";
                        }
                        else
                        {
                            MTBasePanel.BackImageUrl = "~/Images/MediumThumbBckGrndSP.gif";
                        }
                        // With one image or none, the page box cannot be edited, so no page change
                        // can be typed.
                        CurrentPageLbl.ReadOnly = true;
                    }
                }
                else
                {
                    // Clear the thumb nail
                    ClearThumbNail();
                }
            }
            catch (Exception ex)
            {
                // Any failure during attach is rethrown as a fatal exception wrapping the
                // original.
                throw new PSWSFatalException("Failed attach the ThumbNailPDF object to the MediumThumbnail control", ex);
            }
        }

        /// <summary>
        /// Clear the the thumb nail icon and all page info
        /// </summary>
        public void ClearThumbNail()
        {
            try
            {
                // Dropping the reference makes the paging handlers and the image PreRender do
                // nothing until a new object is attached.
                PDFThumbNails_ = null;
                ThumbImage.ImageUrl = "";
                FileNameLbl.Text = "";
                CurrentPageLbl.Text = "0";
                TotalPagesLbl.Text = "/0";
                NewLbl.Visible = false;
                FilePropertiesLinkBtn.Enabled = false;
                PrevPDFPageImgBtn.Enabled = false;
                PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedMedium.gif";
                NextPDFPageImgBtn.Enabled = false;
                NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedMedium.gif";
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to clear the thumb nail icon control", ex);
            }
        }
        #endregion


        #region Private Functions
        /// <summary>
        /// Retrieve the current thumb nail image from the thumb nail object and display the image
        /// </summary>
        private void DisplayCurrentThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    // Get the current thumb nail image
                    ThumbNailImage tnImage = PDFThumbNails_.GetCurrentThumbNailImage();
                    UpdateThumbNailImage(tnImage);
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", ex);
            }
        }

        /// <summary>
        /// Retrieve the next thumb nail image from the thumb nail object and display the image
        /// </summary>
        private void DisplayNextThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    // Get the next image file path
                    ThumbNailImage tnImage = PDFThumbNails_.GetNextThumbNailImage();
                    UpdateThumbNailImage(tnImage);
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", ex);
            }
        }


        /// <summary>
        /// Retrieve the previous thumb nail image from the thumb nail object and display the image
        /// </summary>
        private void DisplayPreviousThumbNailImage()
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    // Get the previous image file path
                    ThumbNailImage tnImage = PDFThumbNails_.GetPrevThumbNailImage();
                    UpdateThumbNailImage(tnImage);
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to display the previous thumbnail image", ex);
            }
        }

        /// <summary>
        /// Get the thumb nail image at a specific index value and display the image
        /// </summary>
        /// <param name="index">Integer index value relative to 0, must match UI numbering</param>
        private void DisplayThumbNailImageAt(int index)
        {
            try
            {
                if (PDFThumbNails_ != null)
                {
                    // Check that the index is in a valid range (1 to n) to retrieve the thumb nail image
                    if (index > 0 && index <= PDFThumbNails_.ThumbNailImageCount)
                    {
                        // Get the previous image file path
                        ThumbNailImage tnImage = PDFThumbNails_.GetThumbNailImageAt(index - 1, true);
                        UpdateThumbNailImage(tnImage);
                    }
                    else
                    {
                        CurrentPageLbl.Text = (PDFThumbNails_.CurrentThumbNailImageIndex + 1).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to display the next thumbnail image", ex);
            }
        }


        /// <summary>
        /// Update the UI with a new thumb nail image
        /// </summary>
        /// <param name="thumbImage"></param>
        private void UpdateThumbNailImage(ThumbNailImage thumbImage)
        {
            WindowsImpersonationContext wfc = null;

            try
            {
                if (thumbImage != null)
                {
                    // Check if the user identity exists in the session.  Use identity to impersonate the user
                    if (SessionIdentity != null)
                        wfc = SessionIdentity.Impersonate();

                    // Creating the directory, testing the source file and copying it all run under
                    // the impersonated session identity, when one is present.
                    try
                    {
                        // In order that the image file can be retrieved we must derive a static file path
                        // Create on the fly thumbnail directory
                        string dirName = ThumbnailTempDirectoryName;
                        // Each internal session gets its own folder, for example
                        // Images\thmbTempabc for session "abc". The folder is created the first
                        // time it is needed.
                        String thumbDirFullPath = Server.MapPath(dirName);
                        if (System.IO.Directory.Exists(thumbDirFullPath) == false)
                            System.IO.Directory.CreateDirectory(thumbDirFullPath);

                        // ImageURL is treated as a local file path here. When it does not exist on
                        // disk, the default image is shown.
                        if (System.IO.File.Exists(thumbImage.ImageURL))
                        {
                            // Copy the (dynamic) image file to a uniquely named, virtual (static) directory
                            String fileName = InternalSessionID + "_" + thumbImage.ImageFileName;
                            String copyFileName = dirName + "\\" + fileName;
                            copyFileName = Server.MapPath(copyFileName);
                            if (System.IO.File.Exists(copyFileName) == false)
                                System.IO.File.Copy(thumbImage.ImageURL, copyFileName);

                            // Derive the image URL path from the dyanmic file path
                            String thumbImageUrl = String.Empty;
                            // Backslashes become slashes to form a URL. For session "abc" and
                            // image "p1.jpg", the URL is "~/Images/thmbTempabc/abc_p1.jpg".
                            thumbImageUrl = ThumbnailTempDirectoryName.Replace("\\", "/") + "/" + fileName;

                            // Set the image control with the image URL
                            ThumbImage.ImageUrl = "~/" + thumbImageUrl;
                        }
                        else
                        {
                            // A missing source file is not an error. The default image is shown
                            // and the page counters are still updated.
                            ThumbImage.ImageUrl = "~/Images/DefaultTNMedium.bmp";
                        }
                    }
                    catch (Exception setImgEx)
                    {
                        // A failure to set the image URL is wrapped, published and swallowed. The
                        // page counter and paging buttons below are still updated.
                        try
                        {
                            throw new PSWSFatalException("Error setting thumbnail image url", setImgEx);
                        }
                        catch (Exception wexp)
                        {
                            ExceptionManager.Publish(wexp);
                        }
                    }

                    // Update the current page and total pages controls
                    int curImageIndex = PDFThumbNails_.CurrentThumbNailImageIndex;
                    CurrentPageLbl.Text = (curImageIndex + 1).ToString();
                    TotalPagesLbl.Text = "/" + PDFThumbNails_.ThumbNailImageCount.ToString();

                    // Set the paging button states
                    if (curImageIndex > 0)
                    {
                        PrevPDFPageImgBtn.Enabled = true;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftMedium.gif";
                    }
                    else
                    {
                        PrevPDFPageImgBtn.Enabled = false;
                        PrevPDFPageImgBtn.ImageUrl = "~/Images/MoveLeftGrayedMedium.gif";
                    }
                    if (curImageIndex == (PDFThumbNails_.ThumbNailImageCount - 1))
                    {
                        NextPDFPageImgBtn.Enabled = false;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightGrayedMedium.gif";
                    }
                    else
                    {
                        NextPDFPageImgBtn.Enabled = true;
                        NextPDFPageImgBtn.ImageUrl = "~/Images/MoveRightMedium.gif";
                    }
                }
            }
            catch (Exception ex)
            {
                // Clear thumbnail image to avoid eternally retrying to load the image that caused the exception.
                ThumbImage.ImageUrl = string.Empty;

                throw new PSWSFatalException("Failed to update the thumbnail image", ex);
            }
            finally
            {
                // Undo restores the thread's own identity, so the request does not continue
                // running as the session user.
                if (wfc != null)
                {
                    // End impersonation
                    wfc.Undo();
                }
                wfc = null;
            }
        }

        #endregion


        #region Thumbnail Controls UI State
        // Hide the file properties icon
        public void HidePropertiesIcon()
        {
            try
            {
                FilePropertiesLinkBtn.ImageUrl = "~/Images/BlankProp.GIF";
                FilePropertiesLinkBtn.NavigateUrl = "";
                FilePropertiesLinkBtn.Visible = false;
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to hide the properties icon", ex);
            }
        }

        // Show file properties icon
        public void ShowPropertiesIcon()
        {
            try
            {
                FilePropertiesLinkBtn.ImageUrl = "~/Images/InfoIcon.gif";
                FilePropertiesLinkBtn.Visible = true;
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to hide the properties icon", ex);
            }
        }

        // Hide the file navigation panel
        public void HideNavigationPanel()
        {
            try
            {
                PrevPDFPageImgBtn.Visible = false;
                CurrentPageLbl.Visible = false;
                TotalPagesLbl.Visible = false;
                NextPDFPageImgBtn.Visible = false;
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to hide the navigation panel", ex);
            }
        }

        // Show the file navigation panel
        public void ShowNavigationPanel()
        {
            try
            {
                PrevPDFPageImgBtn.Visible = true;
                CurrentPageLbl.Visible = true;
                TotalPagesLbl.Visible = true;
                NextPDFPageImgBtn.Visible = true;
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to hide the navigation panel", ex);
            }
        }

        #endregion

        #region Resources
        /// <summary>
        /// Use the resource assistant to obtain a resource string for a given key
        /// </summary>
        /// <param name="resourceKey"></param>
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
                throw new PSWSFatalException("Failed to retrieve the resource string", ex);
            }
            return resourceVal;
        }
        #endregion


        #region Internal Events
        /// <summary>
        /// Fire the UpdateThumbnailEvent event handle
        /// </summary>
        /// <param name="e">Event Arguments</param>
        protected virtual void OnUpdateThumbNailEvent(EventArgs e)
        {
            // If there are no handlers, UpdateThumbNailEvent will be null
            if (UpdateThumbNailEvent != null)
            {
                // The Invoke method will call back the methods added to the EventHandler
                if (this.Visible == true)
                    // Make sure that the control is visible when updating UI
                    UpdateThumbNailEvent(this, e);
            }
        }

        /// <summary>
        /// Handles the event that is raised when a user clicks the Previous Page button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void PrevPDFPageImgBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                // Raise UpdateThumbNailEvent when paging controls are need to be updated.
                EventArgs ex = new EventArgs();
                // Listeners are told before the page moves. The image and counters are then
                // updated by DisplayPreviousThumbNailImage.
                OnUpdateThumbNailEvent(ex);

                // Derive the next image file path and file name
                DisplayPreviousThumbNailImage();
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to handle PrevPDFPageImgBtn Click event", ex);
            }
        }

        /// <summary>
        /// Handles the event that is raised when a user clicks the Next Page button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void NextPDFPageImgBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                // Raise UpdateThumbNailEvent when paging controls are need to be updated.
                EventArgs ex = new EventArgs();
                // Listeners are told before the page moves. The image and counters are then
                // updated by DisplayNextThumbNailImage.
                OnUpdateThumbNailEvent(ex);

                // Derive the next image file path and file name
                DisplayNextThumbNailImage();
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to handle NextPDFPageImgBtn Click event", ex);
            }
        }

        /// <summary>
        /// Handle Current Page changed event; change the thumb nail image when text is entered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CurrentPageLbl_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Any failure while styling the page box is swallowed, so rendering always
                // continues.
                if (sender != null)
                {
                    if (sender.GetType() == typeof(System.Web.UI.WebControls.TextBox))
                    {
                        System.Web.UI.WebControls.TextBox txtBx = (System.Web.UI.WebControls.TextBox)sender;
                        if (txtBx == CurrentPageLbl)
                        {
                            // The page number is right-aligned so it sits next to the "/n" total
                            // label.
                            txtBx.Attributes.CssStyle.Add("text-align", "right");

                            // IE 5.5 and IE 6.0 without padding-bottom 4px does not display contents
                            // of the CurentPageLbl text box in the middle of the control.
                            if ((Request.Browser.MajorVersion < 6) || (Request.Browser.Platform.CompareTo("Win2000") == 0))
                            {
                                txtBx.Attributes.CssStyle.Add("padding-bottom", "4px");
                            }
                        }
                    }//if (sender.GetType() == typeof(TextBox))

                }//if (sender != null)


            }
            catch
            {
            }
        }

        protected void CurrentPageLbl_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string strIndex = CurrentPageLbl.Text;

                EventArgs ex = new EventArgs();
                // Listeners are notified before the page is parsed or changed. They are only
                // called while this control is visible.
                OnUpdateThumbNailEvent(ex);

                int index = 0;
                // Text that is not an integer is ignored, and the box keeps what was typed. Note
                // that the update event has already been raised by this point.
                if (int.TryParse(strIndex, out index))
                {
                    DisplayThumbNailImageAt(index);
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to handle the Current Page Changed event", ex);
            }
        }

        protected void OnPropertyLink_PreRender(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // Only an exact HyperLink type gets a tooltip and cursor. A derived link is
                    // skipped.
                    if (sender.GetType() == typeof(HyperLink))
                    {
                        HyperLink hlink = (HyperLink)sender;
                        // The resource key is "ToolTip" followed by the control ID. For example,
                        // "FilePropertiesLinkBtn" gives "ToolTipFilePropertiesLinkBtn".
                        string tooltipKey = "ToolTip";
                        tooltipKey += hlink.ID;
                        hlink.ToolTip = GetResourceString(tooltipKey);

                        // MajorVersion 5 with MinorVersion 0.5 matches version 5.5 only, which
                        // gets the "hand" cursor. Every other browser gets the standard "pointer".
                        if (Request.Browser.Type.ToLower().Contains("ie") &&
                            Request.Browser.MajorVersion == 5 &&
                            Request.Browser.MinorVersion == 0.5)
                        {
                            hlink.Attributes.CssStyle.Add("cursor", "hand");
                        }
                        else
                        {
                            hlink.Attributes.CssStyle.Add("cursor", "pointer");
                        }
                    }//if (sender.GetType() == typeof(HyperLink))

                }//if (sender != null)

            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to render Hyperlink control", ex);
            }
        }


        protected void OnThumbImage_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Without an attached file, the image keeps its default cursor.
                if (PDFThumbNails_ != null)
                {
                    if (sender != null)
                    {
                        // Only an exact Image type is styled. A control derived from Image is left
                        // as it is.
                        if (sender.GetType() == typeof(System.Web.UI.WebControls.Image))
                        {
                            System.Web.UI.WebControls.Image img = sender as System.Web.UI.WebControls.Image;

                            if (PDFThumbNails_.IsSecured == false)
                            {
                                if (Request.Browser.Type.ToLower().Contains("ie") &&
                                    Request.Browser.MajorVersion == 5 &&
                                    Request.Browser.MinorVersion == 0.5)
                                {
                                    img.Attributes.CssStyle.Add("cursor", "hand");
                                }
                                else
                                {
                                    img.Attributes.CssStyle.Add("cursor", "pointer");
                                }

                            }
                            else
                            {
                                // Secured thumbnails have no click action, so they keep the normal
                                // cursor.
                                img.Attributes.CssStyle.Add("cursor", "auto");
                            }

                        }//if (sender.GetType() == typeof(Image))

                    }//if (sender != null)

                }//if (PDFThumbNails_ != null)
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException("Failed to render Hyperlink control", ex);
            }
        }
        #endregion
    }
}
