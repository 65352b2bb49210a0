<%@ Page Language="C#" AutoEventWireup="true" Inherits="PSWSharePCWebClient.FileProperties" %>
<%@ Register TagPrefix="uc" TagName="LargeThumbnail" Src="~/LargeThumbnail.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>PSW Share Web UI - File Properties</title>
    <link href="PSWShare.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
    <asp:Panel ID="BasePanel" runat="server">
        <asp:HyperLink ID="HelpSelect" runat="server" Text="?" OnPreRender="Control_PreRender" />
        <table class="panel">
            <tr>
                <td rowspan="17" valign="top"><uc:LargeThumbnail ID="ThumbNailCtrl" runat="server" /></td>
                <td colspan="2"><asp:Image ID="NewLblPanel" runat="server" OnPreRender="Control_PreRender" /></td>
            </tr>
            <tr><td><asp:Label ID="FileNameCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="FileNameLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="CreatedDateCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="CreationDateLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="ModifiedDateCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="ModifiedDateLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="SizeCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="FileSizeLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="TotalNoOfPagesCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="TotPagesLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="SecurityCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="SecurityLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="SignatureCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="SignatureLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="OCRCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="OCRLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="TimeStampCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="TimeStampLbl" runat="server" /></td></tr>
            <tr><td colspan="2" class="caption"><asp:Label ID="PDFPropertyLbl" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="TitleCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="PDFTitleLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="SubTitleCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="PDFSubTitleLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="AuthorCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="PDFAuthorLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="KeywordCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="PDFKeywordLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="CreatorCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="PDFCreatorLbl" runat="server" /></td></tr>
            <tr><td><asp:Label ID="FilePathCapLbl" runat="server" OnPreRender="Control_PreRender" /></td><td><asp:Label ID="PDFPathLbl" runat="server" /></td></tr>
        </table>
    </asp:Panel>
    </form>
</body>
</html>
