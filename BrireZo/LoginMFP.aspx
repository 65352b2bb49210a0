<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.LoginMFP" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>PSW Share Web UI for MFP - Login</title>
    <link href="MFP.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <table class="panel">
            <tr><td colspan="2" class="caption"><asp:Label ID="LoginMsgLbl" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr>
                <td colspan="2">
                    <asp:Image ID="ErrorIcon" runat="server" ImageUrl="~/Images/ErrorIcon.gif" Visible="false" />
                    <asp:Label ID="ErrorLabel" runat="server" CssClass="error" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="LanguageLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:DropDownList ID="LanguageDL" runat="server" AutoPostBack="true" OnSelectedIndexChanged="LanguageDL_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="UserIDLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:TextBox ID="UserIDText" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="PasswordLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:TextBox ID="PasswordText" runat="server" TextMode="Password" /></td>
            </tr>
            <tr><td></td><td><asp:ImageButton ID="LoginSelect" runat="server" ImageUrl="~/Images/LoginSelect.gif" OnClick="LoginSelect_Click" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td colspan="2" class="footer"><asp:Label ID="CopyrightLbl" runat="server" OnPreRender="Control_PreRender" /></td></tr>
        </table>
    </form>
</body>
</html>
