<%@ Control Language="C#" AutoEventWireup="true" Inherits="DorlaRix.PageNavigator" %>
<asp:Panel ID="BasePanel" runat="server" CssClass="navigator">
    <asp:Label ID="TotalLbl" runat="server" OnPreRender="Control_PreRender" />
    <asp:Label ID="CurrentRangeLbl" runat="server" />
    <asp:Panel ID="DummyPanel1" runat="server" CssClass="spacer" />
    <asp:Button ID="CountTenImgBtn" runat="server" CssClass="UnderlinedHyperButton" OnClick="CountTenImgBtn_Click" OnPreRender="Navigation_Control_PreRender" />
    <asp:Button ID="CountTwentyFiveImgBtn" runat="server" CssClass="UnderlinedHyperButton" OnClick="CountTwentyFiveImgBtn_Click" OnPreRender="Navigation_Control_PreRender" />
    <asp:Button ID="CountFiftyImgBtn" runat="server" CssClass="UnderlinedHyperButton" OnClick="CountFiftyImgBtn_Click" OnPreRender="Navigation_Control_PreRender" />
    <asp:Button ID="CountHundredImgBtn" runat="server" CssClass="UnderlinedHyperButton" OnClick="CountHundredImgBtn_Click" OnPreRender="Navigation_Control_PreRender" />
    <asp:Button ID="PageFirstImgBtn" runat="server" Text="&lt;&lt;" CssClass="UnderlinedHyperButton" OnClick="PageFirstImgBtn_Click" OnPreRender="Control_PreRender" />
    <asp:Button ID="PagePrevImgBtn" runat="server" Text="&lt;" CssClass="UnderlinedHyperButton" OnClick="PagePrevImgBtn_Click" OnPreRender="Control_PreRender" />
    <asp:TextBox ID="GoPageTB" runat="server" Columns="3" OnPreRender="GoPageTB_PreRender" />
    <asp:Label ID="SlashLabel1" runat="server" OnPreRender="Control_PreRender" />
    <asp:Label ID="TotalPageCountLbl" runat="server" />
    <asp:Button ID="PageNextImgBtn" runat="server" Text="&gt;" CssClass="UnderlinedHyperButton" OnClick="PageNextImgBtn_Click" OnPreRender="Control_PreRender" />
    <asp:Button ID="PageLastImgBtn" runat="server" Text="&gt;&gt;" CssClass="UnderlinedHyperButton" OnClick="PageLastImgBtn_Click" OnPreRender="Control_PreRender" />
    <asp:HiddenField ID="GoPageTemp" runat="server" />
    <asp:Button ID="GoPageImgBtn" runat="server" CssClass="UnderlinedHyperButton" OnClick="GoPageImgBtn_Click" OnPreRender="Control_PreRender"
        OnClientClick="this.form[this.name.replace('GoPageImgBtn', 'GoPageTemp')].value = this.form[this.name.replace('GoPageImgBtn', 'GoPageTB')].value;" />
    <asp:Panel ID="DummyPanel2" runat="server" CssClass="spacer" />
</asp:Panel>
