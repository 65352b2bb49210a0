/*
 * Shows a Calendar in a positioned panel as a date picker for one page field at a time.
 * DisplayCalendar opens it at given pixel offsets for a field ID, remembered in the calendar's
 * SelectedField attribute, or closes it when it is already open for that same field. Picking a
 * date writes the short date into the TextBox with that ID, hides the calendar and raises the
 * closed event, and the close button also hides it and raises that event. Text and image URLs of
 * the inner controls come from session resources during PreRender, keyed by control ID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Security.Principal;

// Other Solution Namespaces
using CalteNor;

namespace DorlaRix
{
    public partial class PopupCalendar : System.Web.UI.UserControl
    {
        private int left_;
        private int top_;

        public event PopupCalendarLoadedEventHandler OnPopupCalendarLoaded;
        public event PopupCalendarClosedEventHandler OnPopupCalendarClosed;

        private PSWShareResourceManagement.ResourceAssistant ResourceAssistant
        {
            // Uses the session's assistant when its type matches exactly; otherwise a new one set
            // to the current culture is built on each access and not stored.
            get
            {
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

        private string CurrentCultureName
        {
            get
            {
                object objCulture = Session["_CurrCultureName"];

                // Ensure CurrentCultureName is not null and returns a string
                if ((objCulture == null) || ((objCulture != null) && (objCulture.GetType() != typeof(System.String))))
                {

                    return string.Empty;
                }

                return objCulture.ToString();
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                // When the session holds an assistant, this sets its culture in place; otherwise
                // the setting goes to a fresh instance that is then dropped.
                ResourceAssistant.SetCulture(CurrentCultureName);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to load the calendar control", exc);
            }
        }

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

        /// <summary>
        /// Opening for a different field while shown first hides the calendar, which then falls
        /// into the open branch, so the call moves it to the new field; calling again for the same
        /// field hides it. A selectedDate equal to default DateTime means no date: the selection is
        /// cleared and the current month is shown.
        /// </summary>
        public void DisplayCalendar(string toolText, DateTime selectedDate, string dateFieldID, int left, int top)
        {
            try
            {
                if (CalendarPanel.Visible && CalendarCtrl.Attributes["SelectedField"] != dateFieldID)
                {
                    HideCalendar();
                }

                if (!CalendarPanel.Visible)
                {
                    // reset current date
                    CalendarCtrl.SelectedDate = new DateTime();
                    if (selectedDate.CompareTo(new DateTime()) != 0)
                    {
                        CalendarCtrl.SelectedDate = selectedDate;
                        CalendarCtrl.VisibleDate = selectedDate;
                    }
                    else
                        CalendarCtrl.VisibleDate = DateTime.Now;
                    CalendarCtrl.ToolTip = toolText;
                    CalendarCtrl.Attributes["SelectedField"] = dateFieldID;
                    
                    // reset left and top locations
                    left_ = left;
                    top_ = top;

                    // Offsets become CSS pixel values; for example, left 120 and top 40 give
                    // left:120px and top:40px. Both the control and its panel are made visible
                    // before the loaded event fires.
                    CalendarPanel.Style["top"] = top.ToString() + "px";
                    CalendarPanel.Style["left"] = left.ToString() + "px";
                    this.Visible = true;
                    CalendarPanel.Visible = true;

                    EventArgs evt = new EventArgs();
                    OnPopupCalendarLoadedEventHandler(evt);
                }
                else
                {
                    HideCalendar();
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to display the calendar", exc);
            }
        }

        public void HideCalendar()
        {
            try
            {
                this.Visible = false;
                CalendarPanel.Visible = false;
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to hide the calendar", exc);
            }
        }

        /// <summary>
        /// Raises the loaded event when there are subscribers, wrapping any exception a subscriber
        /// throws in PSWSFatalException; the closed-event method below works the same way.
        /// </summary>
        protected virtual void OnPopupCalendarLoadedEventHandler(EventArgs e)
        {
            try
            {
                if (OnPopupCalendarLoaded != null)
                {
                    OnPopupCalendarLoaded(this, e);
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to handle the popup calendar's loaded event", exc);
            }
        }

        protected virtual void OnPopupCalendarClosedEventHandler(EventArgs e)
        {
            try
            {
                if (OnPopupCalendarClosed != null)
                {
                    OnPopupCalendarClosed(this, e);
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to handle the popup calendar's closed event", exc);
            }
        }

        //
        // Control PreRender event - Retrieves resource strings for the calendar's controls
        //
        protected void Control_PreRender(object sender, System.EventArgs e)
        {
            try
            {
                // The resource key is the control's ID as is: labels and buttons get their text,
                // while images and image buttons get their URL. For example, a Button with ID
                // PopCalCloseBtn shows the value of key PopCalCloseBtn, and other control types
                // are left as they are.
                System.Type t = sender.GetType();

                if (t == typeof(System.Web.UI.WebControls.Label))
                {
                    System.Web.UI.WebControls.Label lbl = (System.Web.UI.WebControls.Label)sender;
                    lbl.Text = GetResourceString(lbl.ID);
                }
                else if (t == typeof(System.Web.UI.WebControls.ImageButton))
                {
                    System.Web.UI.WebControls.ImageButton imgBtn = (System.Web.UI.WebControls.ImageButton)sender;
                    imgBtn.ImageUrl = GetResourceString(imgBtn.ID);
                }
                else if (t == typeof(System.Web.UI.WebControls.Image))
                {
                    System.Web.UI.WebControls.Image image = (System.Web.UI.WebControls.Image)sender;
                    image.ImageUrl = GetResourceString(image.ID);
                }
                else if (t == typeof(System.Web.UI.WebControls.Button))
                {
                    System.Web.UI.WebControls.Button button = (System.Web.UI.WebControls.Button)sender;
                    button.Text = GetResourceString(button.ID);
                }
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to render control", exc);
            }
        }

        protected void CalendarCtrl_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                Control fillDateCtrl = null;

                // Page.FindControl searches only the page's own naming container by ID, so a field
                // inside another naming container is not found. A missing control, or one that is
                // not exactly a TextBox, gets no text, but the calendar still closes and raises
                // the closed event. ToShortDateString follows the thread's current culture.
                fillDateCtrl = this.Page.FindControl(CalendarCtrl.Attributes["SelectedField"]);

                if (fillDateCtrl != null)
                {
                    if (fillDateCtrl.GetType() == typeof(TextBox))
                        ((TextBox)fillDateCtrl).Text = CalendarCtrl.SelectedDate.ToShortDateString();
                }

                HideCalendar();

                EventArgs evt = new EventArgs();
                OnPopupCalendarClosedEventHandler(evt);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to handle the calendar control's selection changed event", exc);
            }
        }

        protected void PopCalCloseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                HideCalendar();
                EventArgs evt = new EventArgs();
                OnPopupCalendarClosedEventHandler(evt);
            }
            catch (System.Exception exc)
            {
                throw new PSWSFatalException("Failed to close the calendar control", exc);
            }
        }
    }
}
