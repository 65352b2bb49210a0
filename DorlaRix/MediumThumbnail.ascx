<%@ Control Language="C#" AutoEventWireup="true" Inherits="DorlaRix.MediumThumbnail" %>
<asp:Panel ID="MTBasePanel" runat="server" CssClass="thumbnailMedium">
    <asp:Image ID="NewLbl" runat="server" ImageUrl="~/Images/New.gif" Visible="false" />
    <asp:HyperLink ID="FilePropertiesLinkBtn" runat="server" ImageUrl="~/Images/InfoIcon.gif" CssClass="link" OnPreRender="OnPropertyLink_PreRender" />
    <br />
    <asp:HyperLink ID="PDFOpener" runat="server" CssClass="link"><asp:Image ID="ThumbImage" runat="server" Width="144" Height="204" OnPreRender="OnThumbImage_PreRender" /></asp:HyperLink>
    <br />
    <asp:HyperLink ID="FileNameLbl" runat="server" CssClass="link" Font-Names="Arial" Font-Size="9pt" />
    <asp:Label ID="FileNameSecureLbl" runat="server" Visible="false" />
    <table class="pages">
        <tr>
            <td><asp:ImageButton ID="PrevPDFPageImgBtn" runat="server" ImageUrl="~/Images/MoveLeftGrayedMedium.gif" OnClick="PrevPDFPageImgBtn_Click" /></td>
            <td><asp:TextBox ID="CurrentPageLbl" runat="server" Columns="2" AutoPostBack="true" OnTextChanged="CurrentPageLbl_TextChanged" OnPreRender="CurrentPageLbl_PreRender" /></td>
            <td><asp:Label ID="TotalPagesLbl" runat="server" /></td>
            <td><asp:ImageButton ID="NextPDFPageImgBtn" runat="server" ImageUrl="~/Images/MoveRightGrayedMedium.gif" OnClick="NextPDFPageImgBtn_Click" /></td>
        </tr>
    </table>
</asp:Panel>
