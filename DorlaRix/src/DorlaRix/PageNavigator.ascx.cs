/*
 * Implements a pager user control that tracks a total item count, an items-per-page setting and a
 * 1-based current page, and shows the visible item range, the page count,
 * First/Previous/Next/Last/Go buttons and four per-page buttons. Page_Load restores the shared
 * fields from ViewState on postback, and Initialize, ChangeItemsPerPage and the NavigateToPage
 * overloads write them back, so a host calls Initialize on first load and the click handlers then
 * move through pages. State changes pass through UpdateItemsCount and, for page moves,
 * ValidateNavigationButtons. Click-driven paths raise ItemsPerPageChangedEvent or
 * PageNavigationChangedEvent with before and after values, while SetItemsPerPage and SeekToPage
 * change state without raising either. Labels and tooltips come from resource keys built from
 * control IDs during PreRender, and most failures are rethrown wrapped in PSWSFatalException.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;

using PSWShareResourceManagement;
using CalteNor;

namespace DorlaRix
{
    /// <summary>
    /// Immutable payload for ItemsPerPageChangedEvent holding the per-page setting before and after
    /// a change; the field defaults are always replaced, because the constructor is the only way to
    /// build one.
    /// </summary>
    public class ItemsPerPageChangedEventArgs : EventArgs
    {
        private ItemsPerPage previousItemsPerPage_ = ItemsPerPage.Ten;
        private ItemsPerPage currentItemsPerPage_ = ItemsPerPage.Ten;

        public ItemsPerPageChangedEventArgs(ItemsPerPage previousItemsPerPage, ItemsPerPage currentItemsPerPage)
        {
            previousItemsPerPage_ = previousItemsPerPage;
            currentItemsPerPage_ = currentItemsPerPage;
        }

        public ItemsPerPage PreviousItemsPerPage
        {
            get { return previousItemsPerPage_; }
        }

        /// <summary>
        /// Casts the enum to its underlying integer, the same number the navigator uses as the page
        /// size in its range and page-count arithmetic.
        /// </summary>
        public int PreviousItemsPerPageValue
        {
            get { return (int)previousItemsPerPage_; }
        }

        public ItemsPerPage CurrentItemsPerPage
        {
            get { return currentItemsPerPage_; }
        }

        public int CurrentItemsPerPageValue
        {
            get { return (int)currentItemsPerPage_; }
        }
    }

    /// <summary>
    /// Payload for PageNavigationChangedEvent with 1-based page numbers; when a requested page was
    /// out of range the navigator stays put and raises this with PreviousPage equal to CurrentPage.
    /// </summary>
    public class PageNavigationChangedEventArgs : EventArgs
    {
        private int previousPage_ = 0;
        private int currentPage_ = 0;
        private int totalPages_ = 0;

        public PageNavigationChangedEventArgs(int previousPage, int currentPage, int totalPages)
        {
            previousPage_ = previousPage;
            currentPage_ = currentPage;
            totalPages_ = totalPages;
        }

        public int PreviousPage
        {
            get { return previousPage_; }
        }

        public int CurrentPage
        {
            get { return currentPage_; }
        }

        /// <summary>
        /// Page count at the moment the event was raised, computed from the per-page setting in
        /// force then.
        /// </summary>
        public int TotalPages
        {
            get { return totalPages_; }
        }
    }

    /// <summary>
    /// Relies on Page_Load restoring the fields before any click handler runs; ASP.NET raises Load
    /// before postback events, so handlers always see the restored page, total and per-page values.
    /// </summary>
    public class PageNavigator : UserControl
    {
        /// <summary>
        /// Narrowest layout width in pixels; the Width setter ignores anything smaller and spreads
        /// only the excess over the two spacer panels.
        /// </summary>
        private Unit baseWidth_ = 481;

        /// <summary>
        /// Never negative once Initialize has run, because it clamps negative totals to zero.
        /// </summary>
        private int totalItems_ = 0;
        private ItemsPerPage currentItemsPerPage_ = ItemsPerPage.Ten;
        /// <summary>
        /// 0 means there are no pages, and otherwise the value lies in 1..TotalPages; at 0, both
        /// NavigateToPage overloads return at once without doing anything.
        /// </summary>
        private int currentPage_ = 0;
        /// <summary>
        /// Set only by Initialize and mirrored to ViewState, so Page_Load can tell whether the host
        /// already initialized the control in this request.
        /// </summary>
        private bool initialized_ = false;

        protected Panel BasePanel;
        protected Label TotalLbl;
        protected Label CurrentRangeLbl;
        /// <summary>
        /// GoPageImgBtn_Click reads the target page from this hidden field's Value rather than from
        /// GoPageTB; no code in this class writes to it.
        /// </summary>
        protected HiddenField GoPageTemp;
        /// <summary>
        /// Spacer panels whose widths the Width setter adjusts to stretch the layout.
        /// </summary>
        protected Panel DummyPanel1;
        protected Button CountTenImgBtn;
        protected Button CountTwentyFiveImgBtn;
        protected Button CountFiftyImgBtn;
        protected Button CountHundredImgBtn;
        protected Button PageFirstImgBtn;
        protected Button PagePrevImgBtn;
        protected TextBox GoPageTB;
        protected Label SlashLabel1;
        protected Label TotalPageCountLbl;
        protected Button PageNextImgBtn;
        protected Button PageLastImgBtn;
        protected Button GoPageImgBtn;
        protected Panel DummyPanel2;

        /// <summary>
        /// Raised only from click-driven changes; SetItemsPerPage, SeekToPage and Initialize pass
        /// raiseEvent false and never fire these.
        /// </summary>
        public event ItemsPerPageChangedEventHandler ItemsPerPageChangedEvent;
        public event PageNavigationChangedEventHandler PageNavigationChangedEvent;

        #region "Constants"
        /// <summary>
        /// ViewState keys shared by every writer and Page_Load; values are stored as strings, and
        /// the per-page entry holds the enum name rather than its number, so writers and readers
        /// must keep these keys and formats in step.
        /// </summary>
        private static string VSK_CURRENT_PAGE = "currentPage_";
        private static string VSK_ITEMS_PER_PAGE = "currentItemsPerPage_";
        private static string VSK_TOTAL_ITEMS = "totalItems_";
        private static string VSK_INITIALIZED = "intialized_";
        private static string VSK_GOPAGETEXT = "goPageText_";
        #endregion

        #region "View Event Handlers"

        /// <summary>
        /// Restores state before any postback handler runs; on first load it applies defaults
        /// unless the host already called Initialize, and it finally shows the current page in the
        /// textbox.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                // On a first request this flag is set only if the host called Initialize earlier
                // in the same request, for example from the parent page's Load, which ASP.NET runs
                // before this control's Load.
                object initializedObj = this.ViewState[VSK_INITIALIZED];
                initialized_ = (initializedObj != null) && Boolean.Parse(initializedObj.ToString());
                
                // Saves the text the user posted before the end of this method overwrites GoPageTB
                // with the current page, so SelectedPage can still read the typed value.
                this.ViewState[VSK_GOPAGETEXT] = GoPageTB.Text;
                // Applies the session culture before any resource lookups during PreRender.
                ResourceAssistant.SetCulture(CurrentCultureName);

                // On postback all three keys must already be in ViewState; they are written on
                // first load or by Initialize, and a missing one makes ToString throw, which ends
                // in PSWSFatalException.
                if (IsPostBack == true)
                {
                    string strCurrentPage = this.ViewState[VSK_CURRENT_PAGE].ToString();
                    currentPage_ = Int32.Parse(strCurrentPage);

                    string strTotalItems = this.ViewState[VSK_TOTAL_ITEMS].ToString();
                    totalItems_ = Int32.Parse(strTotalItems);

                    string strItemsPerPage = this.ViewState[VSK_ITEMS_PER_PAGE].ToString();
                    // The per-page name is parsed case-insensitively; a name outside the enum
                    // makes Enum.Parse throw.
                    currentItemsPerPage_ = (ItemsPerPage)Enum.Parse(typeof(ItemsPerPage), strItemsPerPage, true);
                }
                else
                {
                    // Applies defaults only when the host has not initialized the control: with no
                    // prior call, totalItems_ is still 0, so this sets up an empty pager with ten
                    // per page.
                    if (!initialized_)
                    {
                        //set the initial state
                        Initialize(totalItems_, ItemsPerPage.Ten);

                        this.ViewState[VSK_TOTAL_ITEMS] = totalItems_.ToString();
                        this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();
                        this.ViewState[VSK_ITEMS_PER_PAGE] = currentItemsPerPage_.ToString();

                    }
                }
                // Runs on every load, so the textbox always shows the restored or initial page; on
                // an empty pager this is "0".
                GoPageTB.Text = currentPage_.ToString();
            }
            catch(Exception exc)
            {
                throw new PSWSFatalException("Failed to load the page navigator control", exc);
            }
        }

        /// <summary>
        /// Shared PreRender handler that localizes a control by its ID: the resource key "ToolTip"
        /// plus the ID gives the tooltip, and for labels the bare ID also gives the text.
        /// </summary>
        protected void Control_PreRender(object sender, System.EventArgs e)
        {
            try
            {
                // Uses exact type comparison, so a control of a type derived from Label, Button,
                // TextBox or ImageButton matches none of the branches and gets no resources.
                System.Type cntrlType = sender.GetType();
                string strLang = "ToolTip";

                if (cntrlType == typeof(Label))
                {
                    //show the required resource for this controls
                    Label currControl = (Label)(sender);
                    strLang += currControl.ID;
                    // The label's text resource is keyed by its bare ID, for example ID "TotalLbl"
                    // reads key "TotalLbl" for its text and "ToolTipTotalLbl" for its tooltip.
                    currControl.Text = GetResourceString(currControl.ID);

                    currControl.ToolTip = GetResourceString(strLang);
                }
                else if (cntrlType == typeof(ImageButton))
                {
                    ImageButton currControl = (ImageButton)(sender);
                    strLang += currControl.ID;

                    currControl.ToolTip = GetResourceString(strLang);
                }
                else if (cntrlType == typeof(TextBox))
                {
                    TextBox currControl = (TextBox)(sender);
                    strLang += currControl.ID;

                    currControl.ToolTip = GetResourceString(strLang);
                }
                else if (cntrlType == typeof(Button))
                {
                    // Among the buttons only GoPageImgBtn gets resource text; the page-size and
                    // arrow buttons keep the text set in code.
                    Button currControl = ((Button)sender) as Button;

                    //show the text only for the go page button
                    if (currControl == GoPageImgBtn)
                    {
                        currControl.Text = GetResourceString(currControl.ID);
                    }

                    //use the hand cursor for the page navigation buttons in Ms Internet Explorer 5.5
                    if (currControl == PageFirstImgBtn || currControl == PagePrevImgBtn || currControl == PageNextImgBtn || currControl == PageLastImgBtn)
                    {
                        // Matches a browser whose type contains "ie" with version 5.5, using
                        // MajorVersion 5 and MinorVersion 0.5; other browsers get no inline cursor
                        // style.
                        if (Request.Browser.Type.ToLower().Contains("ie") && Request.Browser.MajorVersion == 5 && Request.Browser.MinorVersion == 0.5)
                        {
                            currControl.Style.Add("cursor", "hand");
                        }
                    }
                    // The key is built here instead of earlier in the branch, so it is "ToolTip"
                    // plus the ID once, as in the other branches.
                    currControl.ToolTip = GetResourceString(strLang + currControl.ID);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to render control", exc);
            }
        }

        /// <summary>
        /// PreRender handler for the four page-size buttons; it only adds the hand cursor for the
        /// same 5.5 browser test used in Control_PreRender.
        /// </summary>
        protected void Navigation_Control_PreRender(object sender, System.EventArgs e)
        {
            try
            {
                System.Type cntrlType = sender.GetType();
               
                if (cntrlType == typeof(Button))
                {
                    Button currControl = sender as Button;

                    if (currControl == CountTenImgBtn || currControl == CountTwentyFiveImgBtn
                        || currControl == CountFiftyImgBtn || currControl == CountHundredImgBtn)
                    {
                        //only for ie 5.5
                        if (Request.Browser.Type.ToLower().Contains("ie") && Request.Browser.MajorVersion == 5 && Request.Browser.MinorVersion == 0.5)
                        {
                            currControl.Style.Add("cursor", "hand");
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to render control", exc);
            }
        }

        /// <summary>
        /// Each page-size button handler passes its fixed enum value down to ChangeItemsPerPage
        /// with the event enabled.
        /// </summary>
        protected void CountTenImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.Ten);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to change items per page", exc);
            }
        }

        protected void CountTwentyFiveImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.TwentyFive);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to change items per page", exc);
            }
        }

        protected void CountFiftyImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.Fifty);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to change items per page", exc);
            }
        }

        protected void CountHundredImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.Hundred);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to change items per page", exc);
            }
        }

        /// <summary>
        /// Entry point for user clicks: always raises ItemsPerPageChangedEvent after restyling and
        /// resetting to page 1.
        /// </summary>
        private void ChangeItemsPerPage(ItemsPerPage currentItemsPerPage)
        {
            try
            {
                ChangeItemsPerPage(currentItemsPerPage, true);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to change items per page", exc);
            }
        }

        /// <summary>
        /// Invokes subscribers synchronously; an exception thrown by a subscriber is wrapped in
        /// PSWSFatalException and propagates back through the click handler.
        /// </summary>
        protected virtual void OnItemsPerPageChangedEvent(ItemsPerPageChangedEventArgs e)
        {
            try
            {
                if (ItemsPerPageChangedEvent != null)
                {
                    ItemsPerPageChangedEvent(this, e);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to raise the items per page changed event", exc);
            }
        }

        /// <summary>
        /// Restyles the four page-size buttons, stores the new size, refreshes the range label and
        /// returns to page 1; raiseEvent separates user clicks from SetItemsPerPage and Initialize.
        /// </summary>
        private void ChangeItemsPerPage(ItemsPerPage currentItemsPerPage, bool raiseEvent)
        {
            try
            {
                // The chosen size is shown black, bracketed, non-underlined with the default
                // cursor; the other three are shown blue, underlined with a pointer, so each case
                // fully resets all four buttons.
                switch (currentItemsPerPage)
                {
                    case ItemsPerPage.Ten:
                        CountTenImgBtn.ForeColor = Color.Black;
                        CountTenImgBtn.Text = "[10]";
                        CountTenImgBtn.Font.Underline = false;
                        CountTenImgBtn.Attributes.Add("cursor", "auto");
                        CountTenImgBtn.CssClass = "NonUnderlinedHyperButton";

                        CountTwentyFiveImgBtn.ForeColor = Color.Blue;
                        CountTwentyFiveImgBtn.Text = "25";
                        CountTwentyFiveImgBtn.Font.Underline = true;
                        CountTwentyFiveImgBtn.Attributes.Add("cursor", "pointer");
                        CountTwentyFiveImgBtn.CssClass = "UnderlinedHyperButton";

                        CountFiftyImgBtn.ForeColor = Color.Blue;
                        CountFiftyImgBtn.Text = "50";
                        CountFiftyImgBtn.Font.Underline = true;
                        CountFiftyImgBtn.Attributes.Add("cursor", "pointer");
                        CountFiftyImgBtn.CssClass = "UnderlinedHyperButton";

                        CountHundredImgBtn.ForeColor = Color.Blue;
                        CountHundredImgBtn.Text = "100";
                        CountHundredImgBtn.Font.Underline = true;
                        CountHundredImgBtn.Attributes.Add("cursor", "pointer");
                        CountHundredImgBtn.CssClass = "UnderlinedHyperButton";

                        
                        break;
                    case ItemsPerPage.TwentyFive:
                        CountTenImgBtn.ForeColor = Color.Blue;
                        CountTenImgBtn.Text = "10";
                        CountTenImgBtn.Font.Underline = true;
                        CountTenImgBtn.Attributes.Add("cursor", "pointer");
                        CountTenImgBtn.CssClass = "UnderlinedHyperButton";
                        
                        CountTwentyFiveImgBtn.ForeColor = Color.Black;
                        CountTwentyFiveImgBtn.Text = "[25]";
                        CountTwentyFiveImgBtn.Font.Underline = false;
                        CountTwentyFiveImgBtn.Attributes.Add("cursor", "auto");
                        CountTwentyFiveImgBtn.CssClass = "NonUnderlinedHyperButton";

                        CountFiftyImgBtn.ForeColor = Color.Blue;
                        CountFiftyImgBtn.Text = "50";
                        CountFiftyImgBtn.Font.Underline = true;
                        CountFiftyImgBtn.Attributes.Add("cursor", "pointer");
                        CountFiftyImgBtn.CssClass = "UnderlinedHyperButton";

                        CountHundredImgBtn.ForeColor = Color.Blue;
                        CountHundredImgBtn.Text = "100";
                        CountHundredImgBtn.Font.Underline = true;
                        CountHundredImgBtn.Attributes.Add("cursor", "pointer");
                        CountHundredImgBtn.CssClass = "UnderlinedHyperButton";
                        break;
                    case ItemsPerPage.Fifty:
                        CountTenImgBtn.ForeColor = Color.Blue;
                        CountTenImgBtn.Text = "10";
                        CountTenImgBtn.Font.Underline = true;
                        CountTenImgBtn.Attributes.Add("cursor", "pointer");
                        CountTenImgBtn.CssClass = "UnderlinedHyperButton";

                        CountTwentyFiveImgBtn.ForeColor = Color.Blue;
                        CountTwentyFiveImgBtn.Text = "25";
                        CountTwentyFiveImgBtn.Font.Underline = true;
                        CountTwentyFiveImgBtn.Attributes.Add("cursor", "pointer");
                        CountTwentyFiveImgBtn.CssClass = "UnderlinedHyperButton";

                        CountFiftyImgBtn.ForeColor = Color.Black;
                        CountFiftyImgBtn.Text = "[50]";
                        CountFiftyImgBtn.Font.Underline = false;
                        CountFiftyImgBtn.Attributes.Add("cursor", "auto");
                        CountFiftyImgBtn.CssClass = "NonUnderlinedHyperButton";

                        CountHundredImgBtn.ForeColor = Color.Blue;
                        CountHundredImgBtn.Text = "100";
                        CountHundredImgBtn.Font.Underline = true;
                        CountHundredImgBtn.Attributes.Add("cursor", "pointer");
                        CountHundredImgBtn.CssClass = "UnderlinedHyperButton";
                        break;
                    case ItemsPerPage.Hundred:
                        CountTenImgBtn.ForeColor = Color.Blue;
                        CountTenImgBtn.Text = "10";
                        CountTenImgBtn.Font.Underline = true;
                        CountTenImgBtn.Attributes.Add("cursor", "pointer");
                        CountTenImgBtn.CssClass = "UnderlinedHyperButton";

                        CountTwentyFiveImgBtn.ForeColor = Color.Blue;
                        CountTwentyFiveImgBtn.Text = "25";
                        CountTwentyFiveImgBtn.Font.Underline = true;
                        CountTwentyFiveImgBtn.Attributes.Add("cursor", "pointer");
                        CountTwentyFiveImgBtn.CssClass = "UnderlinedHyperButton";

                        CountFiftyImgBtn.ForeColor = Color.Blue;
                        CountFiftyImgBtn.Text = "50";
                        CountFiftyImgBtn.Font.Underline = true;
                        CountFiftyImgBtn.Attributes.Add("cursor", "pointer");
                        CountFiftyImgBtn.CssClass = "UnderlinedHyperButton";

                        CountHundredImgBtn.ForeColor = Color.Black;
                        CountHundredImgBtn.Text = "[100]";
                        CountHundredImgBtn.Font.Underline = false;
                        CountHundredImgBtn.Attributes.Add("cursor", "auto");
                        CountHundredImgBtn.CssClass = "NonUnderlinedHyperButton";
                        break;
                    // An enum value outside the four cases returns before any state change,
                    // leaving the fields, ViewState and subscribers untouched.
                    default:
                        return;
                }

                // Captured before the overwrite so the event can report the old size; when called
                // from Initialize the field already holds the new value, so both would match, but
                // no event is raised there.
                ItemsPerPage prevItemsPerPage = currentItemsPerPage_;
                currentItemsPerPage_ = currentItemsPerPage;

                this.ViewState[VSK_ITEMS_PER_PAGE] = currentItemsPerPage_.ToString();

                // The range label is refreshed for the current page with the new size before the
                // move to page 1 refreshes it again; for example, 60 items at size 25 on page 1
                // shows "1 - 25 / 60".
                UpdateItemsCount();
                // Resetting to page 1 without a page event means a size change raises only
                // ItemsPerPageChangedEvent; the move returns early when there are no pages.
                NavigateToPage(1, false);

                //raise event
                if (raiseEvent)
                {
                    ItemsPerPageChangedEventArgs e = new ItemsPerPageChangedEventArgs(prevItemsPerPage, currentItemsPerPage);
                    OnItemsPerPageChangedEvent(e);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to change items per page", exc);
            }
        }

        protected void PageFirstImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.First);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to first page", exc);
            }
        }

        protected void PagePrevImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.Previous);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to the previous page", exc);
            }
        }

        protected void PageNextImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.Next);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to the next page", exc);
            }
        }

        protected void PageLastImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.Last);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to the last page", exc);
            }
        }

        /// <summary>
        /// Jumps to the page in the hidden GoPageTemp field; an empty or non-numeric value just
        /// puts the current page back in the textbox.
        /// </summary>
        protected void GoPageImgBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                string goPageTempValue = GoPageTemp.Value;

                if (goPageTempValue == null || goPageTempValue == string.Empty)
                {
                    GoPageTB.Text = currentPage_.ToString();
                    return;
                }

                int goPageVal = 0;

                if (Int32.TryParse(goPageTempValue, out goPageVal) == false)
                {
                    GoPageTB.Text = currentPage_.ToString();
                    return;
                }

                // Navigates only to a different page; an out-of-range number still navigates, is
                // coerced to the current page, and raises an event whose previous and current
                // pages match, for example "9" with 3 pages.
                if (currentPage_ != goPageVal)
                {
                    NavigateToPage(goPageVal, true);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to go to the specified page", exc);
            }
        }

        protected virtual void OnPageNavigationChangedEvent(PageNavigationChangedEventArgs e)
        {
            try
            {

                if (PageNavigationChangedEvent != null)
                {
                    PageNavigationChangedEvent(this, e);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to raise the page navigation changed event", exc);
            }
        }

        /// <summary>
        /// Button-driven relative move; always requests the event, which is raised only if the page
        /// actually changes.
        /// </summary>
        private void NavigateToPage(PageNavigationDirection navigation)
        {
            try
            {
                NavigateToPage(navigation, true);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to the specified page", exc);
            }
        }

        /// <summary>
        /// Computes the target page from a direction and returns without any state change or event
        /// when already at the matching boundary.
        /// </summary>
        private void NavigateToPage(PageNavigationDirection navigation, bool raiseEvent)
        {
            try
            {
                // With no pages there is nothing to move through; the page stays 0 and the buttons
                // keep their disabled state.
                if (currentPage_ <= 0 || TotalPages <= 0)
                {
                    return;
                }

                // Saved before the switch so the event can report where navigation started.
                int previousPage = currentPage_;

                // Boundaries are checked against TotalPages: for example, with 3 pages and current
                // page 3, Next and Last both return early, while Previous goes to 2.
                switch (navigation)
                {
                    case PageNavigationDirection.First:
                        if (currentPage_ > 1)
                        {
                            currentPage_ = 1;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    case PageNavigationDirection.Previous:
                        if (currentPage_ > 1)
                        {
                            currentPage_--;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    case PageNavigationDirection.Next:
                        if (currentPage_ < TotalPages)
                        {
                            currentPage_++;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    case PageNavigationDirection.Last:
                        if (currentPage_ < TotalPages)
                        {
                            currentPage_ = TotalPages;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    default:
                        return;
                }

                //update the GoPageTB textbox's text
                GoPageTB.Text = currentPage_.ToString();

                // The new page must reach ViewState, or the next postback's Page_Load would
                // restore the old one.
                this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();

                // The range label is refreshed before the buttons are re-evaluated, and both run
                // before subscribers see the event, so handlers observe a consistent control.
                UpdateItemsCount();
                ValidateNavigationButtons();

                if (raiseEvent)
                {
                    PageNavigationChangedEventArgs e = new PageNavigationChangedEventArgs(previousPage, currentPage_, TotalPages);
                    OnPageNavigationChangedEvent(e);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to the specified page", exc);
            }
        }

        /// <summary>
        /// Absolute move used by Go, SeekToPage, page-size changes and Initialize; unlike the
        /// direction overload it always updates state and raises the event when asked, even if the
        /// page does not change.
        /// </summary>
        private void NavigateToPage(int pageNumber, bool raiseEvent)
        {
            try
            {
                if (currentPage_ <= 0 || TotalPages <= 0)
                {
                    return;
                }

                // Out-of-range targets fall back to the current page instead of clamping: with 4
                // pages on page 2, asking for 0 or 7 stays on 2, while 4 moves to 4.
                if (pageNumber < 1)
                {
                    pageNumber = currentPage_;
                }
                if (pageNumber > TotalPages)
                {
                    pageNumber = currentPage_;
                }

                int prevPage = currentPage_;
                currentPage_ = pageNumber;

                this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();

                //update the GoPageTB textbox's text
                GoPageTB.Text = currentPage_.ToString();

                UpdateItemsCount();
                ValidateNavigationButtons();

                if (raiseEvent)
                {
                    PageNavigationChangedEventArgs e = new PageNavigationChangedEventArgs(prevPage, currentPage_, TotalPages);
                    OnPageNavigationChangedEvent(e);
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to navigate to the specified page", exc);
            }
        }

        /// <summary>
        /// Writes "first - last / total" to the range label and the page count to its label; for
        /// example, 60 items at size 25 on page 3 gives first 51, last 75 clamped to 60, so "51 -
        /// 60 / 60".
        /// </summary>
        private void UpdateItemsCount()
        {
            try
            {
                // Any zero among total, page and size shows the empty form "0 / 0" while still
                // writing the page count.
                if (totalItems_ != 0 && currentPage_ != 0 && ItemsPerPageValue != 0)
                {
                    int firstItemNumber = (ItemsPerPageValue * (currentPage_ - 1)) + 1;
                    int lastItemNumber = ItemsPerPageValue * (currentPage_);

                    // Only the final page can be partial, so the last number is capped at the
                    // total.
                    lastItemNumber = (lastItemNumber > totalItems_) ? totalItems_ : lastItemNumber;

                    string currentRange = string.Format("{0} - {1} / {2}", firstItemNumber, lastItemNumber, totalItems_);
                    CurrentRangeLbl.Text = currentRange;

                    TotalPageCountLbl.Text = TotalPages.ToString();
                }
                else
                {
                    CurrentRangeLbl.Text = "0 / 0";
                    TotalPageCountLbl.Text = TotalPages.ToString();
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to update the items count", exc);
            }
        }

        /// <summary>
        /// Enables the arrow and Go controls from the current page's position, then styles each
        /// arrow as a link when enabled or grey when disabled.
        /// </summary>
        private void ValidateNavigationButtons()
        {
            try
            {
                // With no pages every navigation control, including the textbox, is disabled.
                if (currentPage_ == 0 || TotalPages == 0)
                {
                    PageFirstImgBtn.Enabled = false;
                    PagePrevImgBtn.Enabled = false;
                    PageNextImgBtn.Enabled = false;
                    PageLastImgBtn.Enabled = false;
                    GoPageImgBtn.Enabled = false;
                    GoPageTB.Enabled = false;
                }
                else
                {
                    GoPageImgBtn.Enabled = true;
                    GoPageTB.Enabled = true;

                    // A middle page enables all four arrows; for example page 2 of 3.
                    if (currentPage_ > 1 && currentPage_ < TotalPages)
                    {
                        PageFirstImgBtn.Enabled = true;
                        PagePrevImgBtn.Enabled = true;
                        PageNextImgBtn.Enabled = true;
                        PageLastImgBtn.Enabled = true;
                    }
                    else if (TotalPages != 1)
                    {
                        // With several pages the first page disables First and Previous, and the
                        // last page disables Next and Last.
                        if (currentPage_ == 1)
                        {
                            PageFirstImgBtn.Enabled = false;
                            PagePrevImgBtn.Enabled = false;
                            PageNextImgBtn.Enabled = true;
                            PageLastImgBtn.Enabled = true;
                        }
                        if (currentPage_ == TotalPages)
                        {
                            PageFirstImgBtn.Enabled = true;
                            PagePrevImgBtn.Enabled = true;
                            PageNextImgBtn.Enabled = false;
                            PageLastImgBtn.Enabled = false;
                        }
                    }
                    else
                    {
                        // A single page leaves nowhere to go, so Go and the textbox are disabled
                        // as well as the arrows.
                        PageFirstImgBtn.Enabled = false;
                        PagePrevImgBtn.Enabled = false;
                        PageNextImgBtn.Enabled = false;
                        PageLastImgBtn.Enabled = false;
                        GoPageImgBtn.Enabled = false;
                        GoPageTB.Enabled = false;
                    }
                }

                // Styling follows the Enabled flags just set: enabled arrows are blue, underlined
                // with a pointer, disabled ones grey with the default cursor.
                if (PageFirstImgBtn.Enabled == true)
                {
                    PageFirstImgBtn.Text = "<<";
                    PageFirstImgBtn.ForeColor = Color.Blue;
                    PageFirstImgBtn.Font.Underline = true;
                    PageFirstImgBtn.Attributes.Add("cursor", "pointer");
                    PageFirstImgBtn.CssClass = "UnderlinedHyperButton";
                }
                else
                {
                    PageFirstImgBtn.ForeColor = Color.FromArgb(180, 180, 180);
                    PageFirstImgBtn.Font.Underline = false;
                    PageFirstImgBtn.Attributes.Add("cursor", "auto");
                    PageFirstImgBtn.CssClass = "NonUnderlinedHyperButton";
                }

                if (PagePrevImgBtn.Enabled == true)
                {
                    PagePrevImgBtn.ForeColor = Color.Blue;
                    PagePrevImgBtn.Font.Underline = true;
                    PagePrevImgBtn.Attributes.Add("cursor", "pointer");
                    PagePrevImgBtn.CssClass = "UnderlinedHyperButton";
                }
                else
                {
                    PagePrevImgBtn.ForeColor = Color.FromArgb(180, 180, 180);
                    PagePrevImgBtn.Font.Underline = false;
                    PagePrevImgBtn.Attributes.Add("cursor", "auto");
                    PagePrevImgBtn.CssClass = "NonUnderlinedHyperButton";
                }

                if (PageNextImgBtn.Enabled == true)
                {
                    PageNextImgBtn.ForeColor = Color.Blue;
                    PageNextImgBtn.Font.Underline = true;
                    PageNextImgBtn.Attributes.Add("cursor", "pointer");
                    PageNextImgBtn.CssClass = "UnderlinedHyperButton";
                }
                else
                {
                    PageNextImgBtn.ForeColor = Color.FromArgb(180, 180, 180);
                    PageNextImgBtn.Font.Underline = false;
                    PageNextImgBtn.Attributes.Add("cursor", "auto");
                    PageNextImgBtn.CssClass = "NonUnderlinedHyperButton";
                }

                if (PageLastImgBtn.Enabled == true)
                {
                    PageLastImgBtn.ForeColor = Color.Blue;
                    PageLastImgBtn.Font.Underline = true;
                    PageLastImgBtn.Attributes.Add("cursor", "pointer");
                    PageLastImgBtn.CssClass = "UnderlinedHyperButton";
                }
                else
                {
                    PageLastImgBtn.ForeColor = Color.FromArgb(180, 180, 180);
                    PageLastImgBtn.Font.Underline = false;
                    PageLastImgBtn.Attributes.Add("cursor", "auto");
                    PageLastImgBtn.CssClass = "NonUnderlinedHyperButton";
                }
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to validate the navigation buttons", exc);
            }
        }

        /// <summary>
        /// Looks up a localized string through ResourceAssistant; any lookup failure is rethrown
        /// wrapped in PSWSFatalException.
        /// </summary>
        private string GetResourceString(string resourceKey)
        {
            string retValue = string.Empty;
            try
            {
                retValue = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to retrieve the resource string", exc);
            }
            return retValue;
        }
        #endregion

        #region "Public Members"
        /// <summary>
        /// Reading returns the outer panel's width, but setting leaves that panel alone and sizes
        /// the spacers instead.
        /// </summary>
        public Unit Width
        {
            get
            {
                return BasePanel.Width;
            }
            set
            {
                // Widths below the base width are ignored, so the control never gets narrower than
                // its base layout.
                if (value.Value < baseWidth_.Value)
                {
                    return;
                }

                // Both spacers receive the full excess: setting 600 gives each spacer 600 - 481 =
                // 119 pixels.
                Unit extraWidth = new Unit(value.Value - baseWidth_.Value);

                DummyPanel1.Width = extraWidth;
                DummyPanel2.Width = extraWidth;
            }
        }

        public ItemsPerPage ItemsPerPage
        {
            get
            {
                return currentItemsPerPage_;
            }
        }

        public int ItemsPerPageValue
        {
            get
            {
                return (int)currentItemsPerPage_;
            }
        }

        public int TotalItems
        {
            get
            {
                return totalItems_;
            }
        }

        /// <summary>
        /// Rounds the item count up to whole pages: 60 items at size 25 gives 2 full pages plus a
        /// remainder of 10, so 3; 0 items gives 0.
        /// </summary>
        public int TotalPages
        {
            get
            {
                int remPageItems = totalItems_ % ItemsPerPageValue;
                int totalCompletePages = totalItems_ / ItemsPerPageValue;
                int totalPages = totalCompletePages + ((remPageItems > 0) ? 1 : 0);

                return totalPages;
            }
        }

        public int CurrentPage
        {
            get
            {
                return currentPage_;
            }
        }

        /// <summary>
        /// Parses the raw posted Go text; no range check is applied, so a value like "999" is
        /// returned as is, and unparsable text falls back to the current page.
        /// </summary>
        public int SelectedPage
        {
            get
            {
                string goToPageText = Convert.ToString(this.ViewState[VSK_GOPAGETEXT]);   // the posted text, before Page_Load shows the current page
                int page = 0;
                if (Int32.TryParse(goToPageText, out page) == true)
                {
                    return page;
                }
                return currentPage_;
            }
        }

        /// <summary>
        /// Changes the page size for host code without raising ItemsPerPageChangedEvent; it still
        /// returns to page 1 silently.
        /// </summary>
        public void SetItemsPerPage(ItemsPerPage itemsPerPage)
        {
            try
            {
                ChangeItemsPerPage(itemsPerPage, false);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to set the items per page", exc);
            }
        }

        /// <summary>
        /// Resets the pager for a new total and page size, selecting page 1, or page 0 when there
        /// are no items, and records the whole state in ViewState.
        /// </summary>
        public void Initialize(int totalItems, ItemsPerPage itemsPerPage)
        {
            try
            {
                // Negative totals are treated as empty so TotalPages never goes below zero.
                if (totalItems < 0)
                {
                    totalItems = 0;
                }

                totalItems_ = totalItems;
                currentItemsPerPage_ = itemsPerPage;

                // The first page is chosen only after both fields are set, since TotalPages reads
                // them.
                if (TotalPages > 0)
                {
                    currentPage_ = 1;
                    GoPageTB.Enabled = true;
                }
                else
                {
                    currentPage_ = 0;
                    GoPageTB.Text = "0";
                    GoPageTB.Enabled = false;
                }

                // Written before SetItemsPerPage so ViewState holds a complete state even if that
                // call throws.
                this.ViewState[VSK_TOTAL_ITEMS] = totalItems_.ToString();
                this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();
                this.ViewState[VSK_ITEMS_PER_PAGE] = currentItemsPerPage_.ToString();

                // Restyles the page-size buttons and moves to page 1; no events are raised because
                // both calls pass raiseEvent false.
                SetItemsPerPage(itemsPerPage);
                NavigateToPage(1, false);

                // With no items currentPage_ is 0, so the move to page 1 returns early and never
                // runs ValidateNavigationButtons; this call is what disables the buttons in that
                // case.
                if (totalItems_ == 0)
                {
                    ValidateNavigationButtons();
                }


                //set the Initialized flag to true
                initialized_ = true;
                // Persisting the flag lets Page_Load skip its default setup on a later first-load
                // pass that would otherwise overwrite these values.
                this.ViewState[VSK_INITIALIZED] = initialized_.ToString();

            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to initialize the page navigator", exc);
            }
        }

        /// <summary>
        /// Moves to a page for host code without raising PageNavigationChangedEvent; an
        /// out-of-range page keeps the current one.
        /// </summary>
        public void SeekToPage(int pageNumber)
        {
            try
            {
                NavigateToPage(pageNumber, false);
            }
            catch (Exception exc)
            {
                throw new PSWSFatalException("Failed to seek to the specified page", exc);
            }
        }
        #endregion

        #region "Private Members"
        /// <summary>
        /// Returns the session's ResourceAssistant when one of exactly that type is stored;
        /// otherwise it builds a fresh instance with the session culture on each access and does
        /// not store it in Session.
        /// </summary>
        private ResourceAssistant ResourceAssistant
        {
            get
            {
                object resAsstObj = Session["_ResourceAsstnt"];
                if (resAsstObj == null || (resAsstObj != null && resAsstObj.GetType() != typeof(ResourceAssistant)))
                {
                    ResourceAssistant resAsst = new ResourceAssistant();
                    resAsst.SetCulture(CurrentCultureName);
                    return resAsst;
                }

                return (ResourceAssistant)resAsstObj;
            }
        }

        /// <summary>
        /// Returns the session culture name only if it is stored as a string, otherwise
        /// string.Empty.
        /// </summary>
        private string CurrentCultureName
        {
            get
            {
                object currCultureObj = Session["_CurrCultureName"];
                if (currCultureObj == null || (currCultureObj != null && currCultureObj.GetType() != typeof(string)))
                {
                    return string.Empty;
                }

                return currCultureObj.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Right-aligns the Go textbox and gives it a localized tooltip; any exception here is
        /// discarded, so a failed lookup leaves the tooltip unset instead of failing the page.
        /// </summary>
        protected void GoPageTB_PreRender(object sender, EventArgs e)
        {
            try
            {
                // Responds only when the sender is exactly a TextBox and is GoPageTB itself.
                if (sender != null && sender.GetType() == typeof(TextBox))
                {
                    TextBox currControl = (TextBox)(sender);
                    if (currControl == GoPageTB)
                    {
                        string strLang = "ToolTip";
                        currControl.Attributes.CssStyle.Add("text-align", "right");
                        strLang += currControl.ID;

                        currControl.ToolTip = GetResourceString(strLang);

                    }
                }
            }
            catch
            {
            }
        }
    }
}
