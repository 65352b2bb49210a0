<%@ Page Language="C#" AutoEventWireup="true" Inherits="PSWSharePCWebClient.Login" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>PSW Share Web UI - Login</title>
    <link href="PSWShare.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="header">
            <asp:Image ID="KMLogo" runat="server" ImageUrl="~/Images/KMLogo.gif" OnPreRender="Control_PreRender" />
            <asp:Image ID="PSWSLogo" runat="server" ImageUrl="~/Images/PSWSLogo.gif" OnPreRender="Control_PreRender" />
        </div>
        <asp:HiddenField ID="pbCounter" runat="server" />
        <asp:HiddenField ID="cultureTB" runat="server" />
        <table class="panel">
            <tr>
                <td rowspan="6"><asp:Image ID="Image6" runat="server" ImageUrl="~/Images/Image6.gif" OnPreRender="Control_PreRender" /></td>
                <td colspan="2" class="caption"><asp:Label ID="LoginMsgLbl" runat="server" OnPreRender="Control_PreRender" /></td>
            </tr>
            <tr>
                <td colspan="2">
                    <asp:Image ID="ErrorIcon" runat="server" ImageUrl="~/Images/ErrorIcon.gif" OnPreRender="Control_PreRender" />
                    <asp:Label ID="ErrorLabel" runat="server" CssClass="error" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="LanguageLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td>
                    <asp:DropDownList ID="LanguageDL" runat="server" AutoPostBack="true" OnSelectedIndexChanged="LanguageDL_SelectedIndexChanged" OnPreRender="LanguageDL_PreRender">
                        <asp:ListItem Value="ja-JP" Text="Japanese" />
                        <asp:ListItem Value="en-US" Text="English" />
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="UserIDLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:TextBox ID="UserIDText" runat="server" OnPreRender="OnUserIDTB_PreRender" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="PasswordLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:TextBox ID="PasswordText" runat="server" TextMode="Password" OnPreRender="OnPasswordTB_PreRender" /></td>
            </tr>
            <tr>
                <td><asp:Button ID="LoginSelect" runat="server" OnClick="LoginSelect_Click" OnPreRender="Control_PreRender" /></td>
                <td><asp:Label ID="WaitLbl" runat="server" OnPreRender="Control_PreRender" /></td>
            </tr>
        </table>
        <div class="footer">
            <asp:Image ID="Image7" runat="server" ImageUrl="~/Images/Image7.gif" OnPreRender="Control_PreRender" />
            <asp:Label ID="CopyrightLbl" runat="server" OnPreRender="Control_PreRender" />
        </div>
    </form>
</body>
</html>
