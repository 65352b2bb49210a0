namespace PSWSharePCWebClient
{
    public partial class FileProperties
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Panel BasePanel;
        protected System.Web.UI.WebControls.HyperLink HelpSelect;
        protected DorlaRix.LargeThumbnail ThumbNailCtrl;
        protected System.Web.UI.WebControls.Image NewLblPanel;
        protected System.Web.UI.WebControls.Label FileNameCapLbl;
        protected System.Web.UI.WebControls.Label FileNameLbl;
        protected System.Web.UI.WebControls.Label CreatedDateCapLbl;
        protected System.Web.UI.WebControls.Label CreationDateLbl;
        protected System.Web.UI.WebControls.Label ModifiedDateCapLbl;
        protected System.Web.UI.WebControls.Label ModifiedDateLbl;
        protected System.Web.UI.WebControls.Label SizeCapLbl;
        protected System.Web.UI.WebControls.Label FileSizeLbl;
        protected System.Web.UI.WebControls.Label TotalNoOfPagesCapLbl;
        protected System.Web.UI.WebControls.Label TotPagesLbl;
        protected System.Web.UI.WebControls.Label SecurityCapLbl;
        protected System.Web.UI.WebControls.Label SecurityLbl;
        protected System.Web.UI.WebControls.Label SignatureCapLbl;
        protected System.Web.UI.WebControls.Label SignatureLbl;
        protected System.Web.UI.WebControls.Label OCRCapLbl;
        protected System.Web.UI.WebControls.Label OCRLbl;
        protected System.Web.UI.WebControls.Label TimeStampCapLbl;
        protected System.Web.UI.WebControls.Label TimeStampLbl;
        protected System.Web.UI.WebControls.Label PDFPropertyLbl;
        protected System.Web.UI.WebControls.Label TitleCapLbl;
        protected System.Web.UI.WebControls.Label PDFTitleLbl;
        protected System.Web.UI.WebControls.Label SubTitleCapLbl;
        protected System.Web.UI.WebControls.Label PDFSubTitleLbl;
        protected System.Web.UI.WebControls.Label AuthorCapLbl;
        protected System.Web.UI.WebControls.Label PDFAuthorLbl;
        protected System.Web.UI.WebControls.Label KeywordCapLbl;
        protected System.Web.UI.WebControls.Label PDFKeywordLbl;
        protected System.Web.UI.WebControls.Label CreatorCapLbl;
        protected System.Web.UI.WebControls.Label PDFCreatorLbl;
        protected System.Web.UI.WebControls.Label FilePathCapLbl;
        protected System.Web.UI.WebControls.Label PDFPathLbl;
    }
}
