namespace DorlaRix
{
    public partial class LargeThumbnail
    {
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
    }
}
