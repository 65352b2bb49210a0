namespace DorlaRix {
    
    
    public partial class PageNavigator {
        
        protected global::System.Web.UI.WebControls.Panel BasePanel;
        
        protected global::System.Web.UI.WebControls.Label TotalLbl;
        
        protected global::System.Web.UI.WebControls.Label CurrentRangeLbl;
        
        protected global::System.Web.UI.WebControls.Panel DummyPanel1;
        
        protected global::System.Web.UI.WebControls.ImageButton CountTenImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton CountTwentyFiveImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton CountFiftyImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton CountHundredImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton PageFirstImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton PagePrevImgBtn;
        
        protected global::System.Web.UI.WebControls.TextBox GoPageTB;
        
        protected global::System.Web.UI.WebControls.Label SlashLabel1;
        
        protected global::System.Web.UI.WebControls.Label TotalPageCountLbl;
        
        protected global::System.Web.UI.WebControls.ImageButton PageNextImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton PageLastImgBtn;
        
        protected global::System.Web.UI.WebControls.ImageButton GoPageImgBtn;
        
        protected global::System.Web.UI.WebControls.Panel DummyPanel2;
    }
}
