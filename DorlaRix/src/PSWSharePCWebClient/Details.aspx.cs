/*
 * Runs the PC client's main page. Page_Load first sets the resource culture and checks the
 * session. The first request fills the folder list and shows the selected folder; later requests
 * hand the PDFs kept in view state back to the thumbnail view. Showing a folder, a search result
 * or the new files all end in ShowFiles, which replaces the stored PDFs and resets the view and
 * the navigator. Broker answers pass through Answered, which turns a missing result into an
 * exception, and the handlers that call the broker catch it and pass it to DisplayError.
 */
using System;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalteNor;
using DorlaRix;
using DralaTia;
using PSWShareResourceManagement;

namespace PSWSharePCWebClient
{
    /// <summary>
    /// Details.aspx, the PC client's main page after login: a folder's PDFs as thumbnails (LargeThumbNailView)
    /// paged by the PageNavigator, a search by name and modified dates (dates picked with the PopupCalendar),
    /// the new files of the profile's period, and a new sub folder in the current folder.
    /// </summary>
    public class Details : Page
    {
        protected DropDownList FolderDL;
        protected RadioButtonList SizeRBL;
        protected TextBox SearchNameTB;
        protected TextBox ModifiedFromTB;
        protected TextBox ModifiedToTB;
        protected CheckBox SubFoldersCB;
        protected TextBox NewFolderTB;
        protected LargeThumbNailView ThumbNailView;
        protected PageNavigator Navigator;
        protected PopupCalendar DateCalendar;

        // the PDFs shown: kept in the view state, so that each PDF's current page survives postbacks
        private const string VSK_THUMBNAILS = "thumbNails_";

        /// <summary>
        /// A new instance is made for each request, and Page_Load gives it the session's culture
        /// before any text is looked up.
        /// </summary>
        private ResourceAssistant resourceAssistant_ = new ResourceAssistant();

        public string SessionUser
        {
            get { return Session["_UserFullName"].ToString(); }
        }

        public string SessionHost
        {
            get { return Session["_HostIPAddress"].ToString(); }
        }

        private string CurrentCultureName
        {
            get
            {
                object culture = Session["_CurrCultureName"];
                // Falls back to the thread's culture when the session holds no culture name or
                // holds something other than a string.
                return (culture != null && culture.GetType() == typeof(string)) ? culture.ToString() : Thread.CurrentThread.CurrentCulture.Name;
            }
        }

        /// <summary>
        /// This is null until ShowFiles first stores a collection.
        /// </summary>
        private ThumbNailPDFCollection ThumbNails
        {
            get { return (ThumbNailPDFCollection)ViewState[VSK_THUMBNAILS]; }
            set { ViewState[VSK_THUMBNAILS] = value; }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // Together with no-cache, an expiry in the past keeps browsers from reusing an old
            // copy of this page.
            Response.Cache.SetExpires(DateTime.Now.AddDays(-1));
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Title = "PSW Share Web UI";
                // The culture is set before CheckSession, so the expired-session message is
                // already in the user's language.
                resourceAssistant_.SetCulture(CurrentCultureName);
                CheckSession();

                if (!IsPostBack)
                {
                    FillFolders();
                    ShowFolder();
                }
                else
                {
                    // the view keeps no PDFs of its own: give it the same ones again, on the page it showed
                    int pageIndex = ThumbNailView.CurrentPageIndex;
                    ThumbNailView.InitializeView(ThumbNails);
                    ThumbNailView.CurrentPageIndex = pageIndex;
                }
            }
            catch (Exception ex)
            {
                DisplayError(new PSWSFatalException("(PSWShare Web UI) Failed to load the details page", ex));
            }
        }

        private void CheckSession()
        {
            // A session without a profile, or one opened by another browser type such as the MFP
            // client, fails here. The throw lands in Page_Load's catch and goes to the error page.
            if (Session["_PSWSUserProfile"] == null || Session["_BrowserType"] == null || Session["_BrowserType"].ToString() != "PC")
                throw new PSWSFatalException("(PSWShare Web UI) " + resourceAssistant_.GetResourceValue("RES_STR_TEXT_SESSION_EXPIRED"));
        }

        private void DisplayError(Exception ex)
        {
            Microsoft.ApplicationBlocks.ExceptionManagement.ExceptionManager.Publish(ex);
            Session["_LastError"] = ex;
            // The culture goes along in the query, so the error page can show its texts in the
            // same language.
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }

        // a folder object the broker answered, or the error the web service answered instead
        private static FolderObject Answered(FolderObject folder, string errorXml)
        {
            // Suppose the broker returns a null folder along with error XML that names one
            // exception: that exception is thrown. With no extractable exception, a generic fatal
            // exception is thrown instead. Either way, callers never see a null folder.
            if (folder != null)
                return folder;
            Exception[] errors = PSWShareRequestBroker.ExtractExceptionInformation(errorXml);
            if (errors != null && errors.Length > 0 && errors[0] != null)
                throw errors[0];
            throw new PSWSFatalException("(PSWShare Web UI) The PSW Share web service did not answer");
        }

        private void FillFolders()
        {
            string error;
            FolderObject root = Answered(PSWShareRequestBroker.GetFolderStructure(false, SessionHost, SessionUser, out error), error);
            // The current choice is saved because AddFolder selects the default folder while
            // refilling. Restoring it keeps the user in the same folder after a new sub folder is
            // made. On the first request the value is empty, so the default stays selected.
            string selected = FolderDL.SelectedValue;
            FolderDL.Items.Clear();
            AddFolder(root, 0);
            if (selected != string.Empty)
                FolderDL.SelectedValue = selected;
        }

        // the folder and its sub folders, indented by depth; the default folder is selected
        private void AddFolder(FolderObject folder, int depth)
        {
            // Each level of depth adds four no-break spaces, which the browser does not collapse,
            // so a folder at depth 2 gets 8. The item value is the folder ID that FolderID reads.
            FolderDL.Items.Add(new ListItem(new string('\u00a0', 4 * depth) + folder.FolderName, folder.FolderID.ToString()));
            if (folder.DefaultFolder)
                FolderDL.SelectedValue = folder.FolderID.ToString();
            foreach (FolderObject subFolder in folder.SubFolders)
                AddFolder(subFolder, depth + 1);
        }

        private int FolderID
        {
            // Throws when the list has no selection, since an empty value cannot be converted.
            get { return Convert.ToInt32(FolderDL.SelectedValue); }
        }

        private void ShowFolder()
        {
            string error;
            ShowFiles(Answered(PSWShareRequestBroker.GetFolderByIndex(false, SessionHost, SessionUser, FolderID, out error), error));
        }

        private void ShowFiles(FolderObject folder)
        {
            // The collection is stored first so the next postback can give the view the same PDFs.
            // The view then starts on its first page, and the navigator is sized from the item
            // count and the page size.
            ThumbNails = folder.ThumbNailPDFCollection;
            ThumbNailView.InitializeView(ThumbNails);
            ThumbNailView.CurrentPageIndex = 0;
            Navigator.Initialize(ThumbNails.Count, ThumbNailView.PageSize);
        }

        protected void FolderDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ShowFolder();
            }
            catch (Exception ex)
            {
                DisplayError(new PSWSFatalException("(PSWShare Web UI) Failed to show the folder", ex));
            }
        }

        protected void SizeRBL_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The radio values must be the enum's names, such as Large; the same values also
                // pick the item texts in Control_PreRender. Seeking to page 1 restarts the paging
                // after the size change.
                ThumbNailView.SetThumbNailSize((ThumbNailSize)Enum.Parse(typeof(ThumbNailSize), SizeRBL.SelectedValue));
                Navigator.SeekToPage(1);
            }
            catch (Exception ex)
            {
                DisplayError(new PSWSFatalException("(PSWShare Web UI) Failed to change the thumbnail size", ex));
            }
        }

        protected void Navigator_ItemsPerPageChangedEvent(object sender, ItemsPerPageChangedEventArgs e)
        {
            ThumbNailView.PageSize = e.CurrentItemsPerPage;
            // The navigator counts pages from 1 and the view counts from 0, so navigator page 3 is
            // view index 2.
            ThumbNailView.CurrentPageIndex = Navigator.CurrentPage - 1;
        }

        protected void Navigator_PageNavigationChangedEvent(object sender, PageNavigationChangedEventArgs e)
        {
            ThumbNailView.CurrentPageIndex = e.CurrentPage - 1;
        }

        protected void SearchBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty box leaves the default DateTime. A to-date is moved to the last second
                // of its day, so a date D covers up to D 23:59:59 and files changed late on that
                // day still match.
                DateTime from = ModifiedFromTB.Text.Trim() == string.Empty ? new DateTime() : DateTime.Parse(ModifiedFromTB.Text);
                DateTime to = ModifiedToTB.Text.Trim() == string.Empty ? new DateTime() : DateTime.Parse(ModifiedToTB.Text).AddDays(1).AddSeconds(-1);
                bool byDates = ModifiedFromTB.Text.Trim() != string.Empty || ModifiedToTB.Text.Trim() != string.Empty;
                // With no name, the search is by dates even when both date boxes are empty. A name
                // with either date searches by both, and a name alone searches by name.
                SearchCriteria criteria = SearchNameTB.Text.Trim() == string.Empty ? SearchCriteria.ByModifiedFromAndToDates
                    : (byDates ? SearchCriteria.ByNameAndModifiedDates : SearchCriteria.ByName);

                string error;
                ShowFiles(Answered(PSWShareRequestBroker.SearchForFiles(false, SessionHost, SessionUser, criteria, SubFoldersCB.Checked,
                    FolderID, SearchNameTB.Text, from, to, out error), error));
            }
            catch (Exception ex)
            {
                DisplayError(new PSWSFatalException("(PSWShare Web UI) Failed to search for files", ex));
            }
        }

        protected void NewFilesBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the profile's PC period, not the MFP one.
                int period = ((DorlaRix.PSWSUserProfile)Session["_PSWSUserProfile"]).NewFileTimePeriod;
                string error;
                ShowFiles(Answered(PSWShareRequestBroker.SearchForNewFiles(false, SessionHost, SessionUser, SubFoldersCB.Checked,
                    FolderID, period, out error), error));
            }
            catch (Exception ex)
            {
                DisplayError(new PSWSFatalException("(PSWShare Web UI) Failed to search for new files", ex));
            }
        }

        protected void CreateFolderBtn_Click(object sender, EventArgs e)
        {
            try
            {
                string error;
                // The returned folder is not used; Answered only turns a failed creation into an
                // exception. The folder list is then refilled so it includes the new folder.
                Answered(PSWShareRequestBroker.CreateSubFolder(false, SessionHost, SessionUser, NewFolderTB.Text, FolderID, out error), error);
                NewFolderTB.Text = string.Empty;
                FillFolders();
            }
            catch (Exception ex)
            {
                DisplayError(new PSWSFatalException("(PSWShare Web UI) Failed to create the sub folder", ex));
            }
        }

        protected void FromCalendarBtn_Click(object sender, EventArgs e)
        {
            ShowCalendar(ModifiedFromTB, 300);
        }

        protected void ToCalendarBtn_Click(object sender, EventArgs e)
        {
            ShowCalendar(ModifiedToTB, 460);
        }

        private void ShowCalendar(TextBox dateBox, int left)
        {
            DateTime date;
            // A text that is not a date leaves date at its default value, and the calendar is
            // opened with that value.
            DateTime.TryParse(dateBox.Text, out date);
            DateCalendar.DisplayCalendar(string.Empty, date, dateBox.ID, left, 120);
        }

        protected void Control_PreRender(object sender, EventArgs e)
        {
            // Runs at pre-render, after the event handlers, and sets each control's text from the
            // resource named by its ID. List items instead use RES_STR_TEXT_ plus their
            // upper-cased value, so the item Large reads RES_STR_TEXT_LARGE.
            if (sender is Label)
                ((Label)sender).Text = resourceAssistant_.GetResourceValue(((Label)sender).ID);
            else if (sender is Button)
                ((Button)sender).Text = resourceAssistant_.GetResourceValue(((Button)sender).ID);
            else if (sender is CheckBox)
                ((CheckBox)sender).Text = resourceAssistant_.GetResourceValue(((CheckBox)sender).ID);
            else if (sender is ListControl)
                foreach (ListItem item in ((ListControl)sender).Items)
                    item.Text = resourceAssistant_.GetResourceValue("RES_STR_TEXT_" + item.Value.ToUpper());
        }
    }
}
