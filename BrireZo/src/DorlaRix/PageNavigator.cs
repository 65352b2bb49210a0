/*
 * Pager user control that tracks a total item count, a page size and a current page. It shows the
 * visible item range, the page count and matching button states. The three values live in fields
 * that Page_Load restores from ViewState on postback, and every change writes them back as
 * strings. A host sets the control up with Initialize; after that, the page-size and navigation
 * buttons or the SetItemsPerPage and SeekToPage calls move it, and each change refreshes the
 * labels and then the buttons. Only button clicks raise the two events, and most methods swallow
 * exceptions, so a failure silently stops the update.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PSWShareResourceManagement;


namespace DorlaRix
{
    public partial class PageNavigator : System.Web.UI.UserControl
    {
        /// <summary>
        /// ViewState keys for the persisted state. Values go in as strings and are parsed back in
        /// Page_Load, so any new persisted field needs a key here plus both a write and a postback
        /// read.
        /// </summary>
        private static string VSK_CURRENT_PAGE = "currentPage_";
        private static string VSK_ITEMS_PER_PAGE = "currentItemsPerPage_";
        private static string VSK_TOTAL_ITEMS = "totalItems_";
        private static string VSK_INITIALIZED = "intialized_";

        #region Events
        /// <summary>
        /// Raised only when a user clicks a page-size button; SetItemsPerPage and Initialize change
        /// the size without raising it.
        /// </summary>
        public event ItemsPerPageChangedEventHandler ItemsPerPageChangedEvent;
        /// <summary>
        /// Raised by the navigation and go buttons when the page changes. Clicks at a boundary,
        /// SeekToPage and Initialize raise nothing.
        /// </summary>
        public event PageNavigationChangedEventHandler PageNavigationChangedEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the session's ResourceAssistant, or a new instance when the session holds none
        /// or holds another type. The new instance is not stored, so separate accesses then get
        /// separate objects.
        /// </summary>
        private ResourceAssistant ResourceAssistant
        {
            get
            {
                Object resource = Session["_ResourceAsstnt"];

                if (resource == null || (resource != null && resource.GetType() != typeof(ResourceAssistant)))
                {
                    ResourceAssistant retry_resource_assistant = new ResourceAssistant();
                    return retry_resource_assistant;
                }
                else
                {
                    return (ResourceAssistant)resource;
                }
            }
        }

        /// <summary>
        /// Culture name from the session, or an empty string when it is missing or not a string.
        /// Unlike the error page, there is no query-string or thread-culture fallback.
        /// </summary>
        private string CurrentCultureName
        {
            get
            {
                Object resource = Session["_CurrCultureName"];

                if (resource == null || (resource != null && resource.GetType() != typeof(string)))
                    return string.Empty;
                else
                    return resource.ToString();
            }
        }

        /// <summary>
        /// Minimum panel width. The Width setter rejects anything narrower and gives the surplus to
        /// both dummy panels.
        /// </summary>
        private Unit baseWidth_ = 421;
        private ItemsPerPage currentItemsPerPage_ = ItemsPerPage.Ten;
        private int totalItems_ = 0;
        /// <summary>
        /// One-based current page. A value of 0 means no page is shown, and the navigation methods
        /// treat that as not set up.
        /// </summary>
        private int currentPage_ = 0;
        /// <summary>
        /// Set once Initialize finishes, and persisted so the first-load pre-initialization in
        /// Page_Load does not overwrite a host's setup.
        /// </summary>
        private bool initialized_ = false;
        #endregion

        #region Public Methods
        public Unit Width
        {
            get
            {
                return BasePanel.Width;
            }
            set
            {
                // Example: setting 500 px against the 421 base makes each dummy panel 79 px wide.
                // A value under 421 is ignored and the old width stays.
                if (value.Value < baseWidth_.Value)
                    return;

                BasePanel.Width = value;
                Unit dummyPanelWidth = new Unit(value.Value - baseWidth_.Value);
                DummyPanel1.Width = dummyPanelWidth;
                DummyPanel2.Width = dummyPanelWidth;
            }
        }

        public ItemsPerPage ItemsPerPage
        {
            get
            {
                return currentItemsPerPage_;
            }
        }

        /// <summary>
        /// Underlying integer of the enum, which TotalPages and UpdateItemsCount use as the page
        /// size and divisor.
        /// </summary>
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

        public int TotalPages
        {
            get
            {
                // Ceiling division. Example: 45 items at a page size of 10 give quotient 4 and
                // remainder 5, so 5 pages; 40 items give exactly 4 pages, and 0 items give 0
                // pages.
                int remainder = totalItems_ % ItemsPerPageValue;
                int quotient = totalItems_ / ItemsPerPageValue;
                int result = quotient + (remainder > 0 ? 1 : 0);

                return result;
            }
        }

        public int CurrentPage
        {
            get
            {
                return currentPage_;
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// On postback, restores state from ViewState; on a first request, lays down zero-item
        /// defaults unless a host already called Initialize. A user control's Load follows the host
        /// page's Load, so a host that initializes in its own Page_Load has already written the
        /// flag read here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToString turns a missing entry into an empty string, which counts as not
                // initialized instead of reaching Boolean.Parse.
                String result = Convert.ToString(this.ViewState[VSK_INITIALIZED]);
                initialized_ = (result != String.Empty) && Boolean.Parse(result);

                // Set the culture for calling resource assistant in the server control
                ResourceAssistant.SetCulture(CurrentCultureName);

                if (IsPostBack)
                {
                    // On postback every key must be present. A missing entry makes ToString throw,
                    // and the catch rethrows it to the page.
                    result = this.ViewState[VSK_CURRENT_PAGE].ToString();
                    currentPage_ = Int32.Parse(result);

                    result = this.ViewState[VSK_TOTAL_ITEMS].ToString();
                    totalItems_ = Int32.Parse(result);

                    result = this.ViewState[VSK_ITEMS_PER_PAGE].ToString();
                    // Parsed case-insensitively from the enum name that ToString wrote.
                    currentItemsPerPage_ = (ItemsPerPage)Enum.Parse(typeof(ItemsPerPage), result, true);
                }
                else
                {
                    // Gives labels and buttons an empty state, with zero items and the default
                    // page size, until a host supplies real counts.
                    if (!initialized_)
                    {
                        // Pre-initialization
                        Initialize(totalItems_, ItemsPerPage.Ten);
                        this.ViewState[VSK_TOTAL_ITEMS] = totalItems_.ToString();
                        this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();
                        this.ViewState[VSK_ITEMS_PER_PAGE] = currentItemsPerPage_.ToString();
                    }
                }

            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Sets each Label's text and each ImageButton's image from the resource found under its
        /// control ID. The type test is exact, so derived control types match no branch. A failed
        /// lookup yields an empty string.
        /// </summary>
        protected void Control_PreRender(object sender, EventArgs e)
        {
            try
            {
                Type type = sender.GetType();

                if (type == typeof(Label))
                {
                    Label label = (Label)sender;
                    label.Text = GetResourceString(label.ID);
                }
                else if (type == typeof(ImageButton))
                {
                    ImageButton imageButton = (ImageButton)sender;
                    imageButton.ImageUrl = GetResourceString(imageButton.ID);
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Each page-size button passes its own size with events enabled; any error is ignored.
        /// </summary>
        protected void CountTenImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.Ten);
            }
            catch (Exception exception)
            {
            }
        }

        protected void CountTwentyFiveImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.TwentyFive);
            }
            catch (Exception exception)
            {
            }
        }

        protected void CountFiftyImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.Fifty);
            }
            catch (Exception exception)
            {
            }
        }

        protected void CountHundredImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                ChangeItemsPerPage(ItemsPerPage.Hundred);
            }
            catch (Exception exception)
            {
            }
        }

        private void ChangeItemsPerPage(ItemsPerPage currentItemsPerPage)
        {
            try
            {
                ChangeItemsPerPage(currentItemsPerPage, true);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Invokes any subscribers; with none attached, nothing happens.
        /// </summary>
        protected virtual void OnItemsPerPageChangedEvent(ItemsPerPageChangedEventArgs e)
        {
            if (ItemsPerPageChangedEvent != null)
            {
                ItemsPerPageChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Applies a page size in order: highlights its button with the _ON image, stores the size,
        /// refreshes the range label, returns to page 1 without a page event, then raises
        /// ItemsPerPageChanged with the old and new sizes if asked. A value outside the four cases
        /// returns before any state changes.
        /// </summary>
        private void ChangeItemsPerPage(ItemsPerPage currentItemsPerPage, bool raiseEvent)
        {
            try
            {
                switch (currentItemsPerPage)
                {
                    case ItemsPerPage.Ten:
                        {
                            CountTenImgBtn.ImageUrl = "~/Images/Count10_ON.bmp";
                            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25.bmp";
                            CountFiftyImgBtn.ImageUrl = "~/Images/Count50.bmp";
                            CountHundredImgBtn.ImageUrl = "~/Images/Count100.bmp"; 
                        }
                        break;
                    case ItemsPerPage.TwentyFive:
                        {
                            CountTenImgBtn.ImageUrl = "~/Images/Count10.bmp";
                            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25_ON.bmp";
                            CountFiftyImgBtn.ImageUrl = "~/Images/Count50.bmp";
                            CountHundredImgBtn.ImageUrl = "~/Images/Count100.bmp";  
                        }
                        break;
                    case ItemsPerPage.Fifty:
                        {
                            CountTenImgBtn.ImageUrl = "~/Images/Count10.bmp";
                            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25.bmp";
                            CountFiftyImgBtn.ImageUrl = "~/Images/Count50_ON.bmp";
                            CountHundredImgBtn.ImageUrl = "~/Images/Count100.bmp"; 
                        }
                        break;
                    case ItemsPerPage.Hundred:
                        {
                            CountTenImgBtn.ImageUrl = "~/Images/Count10.bmp";
                            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25.bmp";
                            CountFiftyImgBtn.ImageUrl = "~/Images/Count50.bmp";
                            CountHundredImgBtn.ImageUrl = "~/Images/Count100_ON.bmp";  
                        }
                        break;
                    default:
                        return;
                }

                // Kept so the event can report the size that was in effect before this call.
                ItemsPerPage currentItemsPerPageBak = currentItemsPerPage_; // backup

                currentItemsPerPage_ = currentItemsPerPage;
                this.ViewState[VSK_ITEMS_PER_PAGE] = currentItemsPerPage_.ToString();

                // Labels are refreshed here because NavigateToPage returns early when there are no
                // pages, which would otherwise leave stale text.
                UpdateItemsCount();
                // Every size change resets to page 1 without a navigation event, since the old
                // page number may exceed the new page count. Example: page 5 of 45 items at size
                // 10 does not exist once the size is 50.
                NavigateToPage(1, false);
                if (raiseEvent)
                {
                    ItemsPerPageChangedEventArgs eventArg =
                        new ItemsPerPageChangedEventArgs(currentItemsPerPageBak, currentItemsPerPage);
                    OnItemsPerPageChangedEvent(eventArg);
                }
            }
            catch (Exception exception)
            {
            }
        }

        protected void PageFirstImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.First);
            }
            catch (Exception exception)
            {
            }
        }

        protected void PagePrevImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.Previous);
            }
            catch (Exception exception)
            {
            }
        }

        protected void PageNextImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.Next);
            }
            catch (Exception exception)
            {
            }
        }

        protected void PageLastImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                NavigateToPage(PageNavigationDirection.Last);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Jumps to a typed page. Empty or non-numeric text and the current page number do nothing.
        /// Numbers outside 1..TotalPages are clamped by NavigateToPage, so with 5 pages typing 9
        /// lands on 5 and typing 0 lands on 1.
        /// </summary>
        protected void GoPageImgBtn_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                string text = GoPageTB.Text;

                if (text == null || text == string.Empty) return;

                int goPage = 0;
                Boolean result = Int32.TryParse(text, out goPage);
                if (!result)
                {
                    return;
                }

                if (currentPage_ == goPage) return;                

                NavigateToPage(goPage, true);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Invokes any subscribers; with none attached, nothing happens.
        /// </summary>
        protected virtual void OnPageNavigationChangedEvent(PageNavigationChangedEventArgs e)
        {
            if (PageNavigationChangedEvent != null)
            {
                PageNavigationChangedEvent(this, e);
            }
        }

        private void NavigateToPage(PageNavigationDirection navigation)
        {
            try
            {
                NavigateToPage(navigation, true);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Moves by direction from a valid current page. Each case returns with no update when
        /// already at that boundary, such as Next on page 5 of 5, so nothing is written to
        /// ViewState and no event fires. Otherwise the text box, ViewState, labels and buttons are
        /// refreshed before the event fires with the old page, new page and page count.
        /// </summary>
        private void NavigateToPage(PageNavigationDirection navigation, bool raiseEvent)
        {
            try
            {
                // Ignore bad set up
                if (currentPage_ <= 0 || TotalPages <= 0) return;

                int currentPageBak = currentPage_;   // backup current page

                switch (navigation)
                {
                    case PageNavigationDirection.First:
                        {
                            if (currentPage_ > 1)
                            {
                                currentPage_ = 1;
                            }

                            else return;
                        }
                        break;

                    case PageNavigationDirection.Previous:
                        {
                            if (currentPage_ > 1)
                            {
                                currentPage_--;
                            }

                            else return;
                        }
                        break;

                    case PageNavigationDirection.Next:
                        {
                            if (currentPage_ < TotalPages)
                            {
                                currentPage_++;
                            }

                            else return;
                        }
                        break;

                    case PageNavigationDirection.Last:
                        {
                            if (currentPage_ < TotalPages)
                            {
                                currentPage_ = TotalPages;
                            }

                            else return;
                        }
                        break;

                    default:
                        return;
                }

                GoPageTB.Text = currentPage_.ToString();
                this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();
                UpdateItemsCount();

                ValidateNavigationButtons();

                if (raiseEvent)
                {
                    PageNavigationChangedEventArgs eventArg =
                        new PageNavigationChangedEventArgs(currentPageBak, currentPage_, TotalPages);
                    OnPageNavigationChangedEvent(eventArg);
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Goes to an exact page, handing numbers below 1 to First and numbers above TotalPages to
        /// Last, so the result stays within 1..TotalPages. This overload does not compare with the
        /// current page, so asking for the current page still refreshes the display and, with
        /// raiseEvent, raises the event. The go button checks for that case before calling.
        /// </summary>
        private void NavigateToPage(int pageNumber, bool raiseEvent)
        {
            try
            {
                // Ignore bad set up
                if (currentPage_ <= 0 || TotalPages <= 0) return;

                if (pageNumber < 1)
                {
                    NavigateToPage(PageNavigationDirection.First, raiseEvent);
                    return;
                }

                if (pageNumber > TotalPages)
                {
                    NavigateToPage(PageNavigationDirection.Last, raiseEvent);
                    return;
                }

                int currentPageBak = currentPage_;   // backup current page

                currentPage_ = pageNumber;
                this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();
                GoPageTB.Text = currentPage_.ToString();

                UpdateItemsCount();

                ValidateNavigationButtons();

                if (raiseEvent)
                {
                    PageNavigationChangedEventArgs eventArg =
                        new PageNavigationChangedEventArgs(currentPageBak, currentPage_, TotalPages);
                    OnPageNavigationChangedEvent(eventArg);
                }
            }
            catch (Exception exception)
            {
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Writes the visible item range and the page count. Example: 45 items, page size 10, page
        /// 5 gives from 10*4+1 = 41 and to min(50, 45) = 45, so the label reads "41-45 / 45" and
        /// the count is 5. With no items or no current page, the range shows "0 / 0".
        /// </summary>
        private void UpdateItemsCount()
        {
            try
            {
                if (totalItems_ != 0 && currentPage_ != 0
                    && ItemsPerPageValue != 0)
                {
                    // item range on current page
                    int fromItemCnt = ItemsPerPageValue * (currentPage_ - 1) + 1;
                    int tmpToItemCnt = ItemsPerPageValue * currentPage_;
                    int toItemCnt = tmpToItemCnt > totalItems_ ? totalItems_ : tmpToItemCnt;

                    string currentRange = string.Format("{0}-{1} / {2}",
                        fromItemCnt, toItemCnt, totalItems_);
                    CurrentRangeLbl.Text = currentRange;

                    TotalPageCountLbl.Text = TotalPages.ToString();
                }

                else
                {
                    CurrentRangeLbl.Text = "0 / 0";
                    TotalPageCountLbl.Text = TotalPages.ToString();
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Enables buttons for the current position. Nothing is enabled on an empty pager or a
        /// single page; all four arrows on a middle page; only next and last on page 1 of several;
        /// only first and previous on the last page. The go button and text box are disabled only
        /// in the empty and single-page cases.
        /// </summary>
        private void ValidateNavigationButtons()
        {
            try
            {
                if (currentPage_ == 0 || TotalPages == 0)
                {
                    PageFirstImgBtn.Enabled = false;
                    PagePrevImgBtn.Enabled = false;
                    PageNextImgBtn.Enabled = false;
                    PageLastImgBtn.Enabled = false;
                    GoPageImgBtn.Enabled = false;
                    GoPageImgBtn.ImageUrl = GetResourceString("GoPageImgBtnOff");
                    GoPageTB.Enabled = false;
                }
                else
                {
                    GoPageImgBtn.Enabled = true;
                    GoPageImgBtn.ImageUrl = GetResourceString("GoPageImgBtnOn");
                    GoPageTB.Enabled = true;

                    if (currentPage_ > 1 && currentPage_ < TotalPages)
                    {
                        PageFirstImgBtn.Enabled = true;
                        PagePrevImgBtn.Enabled = true;
                        PageNextImgBtn.Enabled = true;
                        PageLastImgBtn.Enabled = true;
                    }
                    else
                    {
                        if (TotalPages != 1)
                        {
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
                            PageFirstImgBtn.Enabled = false;
                            PagePrevImgBtn.Enabled = false;
                            PageNextImgBtn.Enabled = false;
                            PageLastImgBtn.Enabled = false;
                            GoPageImgBtn.Enabled = false;
                            GoPageImgBtn.ImageUrl = GetResourceString("GoPageImgBtnOff");
                            GoPageTB.Enabled = false;
                        }
                    }
                }

                // Images are chosen after all Enabled changes above, so each arrow gets its normal
                // or grayed image to match its final state.
                if (PageFirstImgBtn.Enabled == true)
                    PageFirstImgBtn.ImageUrl = "~/Images/PageFirst.bmp";
                else
                    PageFirstImgBtn.ImageUrl = "~/Images/PageFirstGrayed.bmp";


                if (PagePrevImgBtn.Enabled == true)
                    PagePrevImgBtn.ImageUrl = "~/Images/PagePrev.bmp";
                else
                    PagePrevImgBtn.ImageUrl = "~/Images/PagePrevGrayed.bmp";


                if (PageNextImgBtn.Enabled == true)
                    PageNextImgBtn.ImageUrl = "~/Images/PageNext.bmp";
                else
                    PageNextImgBtn.ImageUrl = "~/Images/PageNextGrayed.bmp";


                if (PageLastImgBtn.Enabled == true)
                    PageLastImgBtn.ImageUrl = "~/Images/PageLast.bmp";
                else
                    PageLastImgBtn.ImageUrl = "~/Images/PageLastGrayed.bmp";

            }
            catch (Exception exception)
            {
            }

        }

        /// <summary>
        /// Returns an empty string when the lookup throws, so a missing resource blanks the text or
        /// image instead of failing the request.
        /// </summary>
        private string GetResourceString(string resourceKey)
        {
            string resVal = string.Empty;
            try
            {
                resVal = ResourceAssistant.GetResourceValue(resourceKey);
            }
            catch (Exception exception)
            {
                resVal = string.Empty;
            }

            return resVal;
        }

        /// <summary>
        /// Changes the page size for a host without raising ItemsPerPageChanged; it still resets to
        /// page 1.
        /// </summary>
        public void SetItemsPerPage(ItemsPerPage itemsPerPage)
        {
            try
            {
                ChangeItemsPerPage(itemsPerPage, false);
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Sets up the pager for a new item count and page size; negative totals are treated as 0.
        /// Example: 45 items at a page size of 10 give 5 pages, current page 1, an enabled text box
        /// and the range "1-10 / 45". With 0 items the box shows 0 and is disabled.
        /// </summary>
        public void Initialize(int totalItems, ItemsPerPage itemsPerPage)
        {

            try
            {

                if (totalItems < 0) totalItems = 0;

                totalItems_ = totalItems;
                currentItemsPerPage_ = itemsPerPage;

                if (TotalPages > 0)
                {
                    currentPage_ = 1;
                    GoPageTB.Enabled = true;
                }
                else
                {
                    GoPageTB.Text = "0";
                    GoPageTB.Enabled = false;
                }
                // Persisted before the calls below, which refresh images, labels and the page
                // without raising events.
                this.ViewState[VSK_TOTAL_ITEMS] = totalItems_.ToString();
                this.ViewState[VSK_CURRENT_PAGE] = currentPage_.ToString();
                this.ViewState[VSK_ITEMS_PER_PAGE] = currentItemsPerPage_.ToString();

                // SetItemsPerPage updates the size buttons and labels and moves to page 1. The
                // direct NavigateToPage call also lands on page 1, setting the text box and the
                // arrows.
                SetItemsPerPage(itemsPerPage);
                NavigateToPage(1, false);

                // With no items, NavigateToPage stops at its guard, so the buttons are disabled
                // here instead.
                if (totalItems_ == 0) ValidateNavigationButtons();

                // Persisting the flag keeps Page_Load from pre-initializing over this setup on the
                // first request.
                initialized_ = true;
                this.ViewState[VSK_INITIALIZED] = initialized_.ToString();
            }
            catch (Exception exception)
            {
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Lets a host jump to a page, clamped to 1..TotalPages, without raising
        /// PageNavigationChanged. It does nothing before any pages exist.
        /// </summary>
        public void SeekToPage(int pageNumber)
        {
            try
            {
                NavigateToPage(pageNumber, false);
            }
            catch (Exception exception)
            {
            }
        }
        #endregion
    }
}
