namespace DorlaRix
{
    public partial class PopupCalendar
    {
        protected System.Web.UI.WebControls.Panel CalendarPanel;
        protected System.Web.UI.WebControls.Calendar CalendarCtrl;
        protected System.Web.UI.WebControls.Button PopCalCloseBtn;
    }
}
