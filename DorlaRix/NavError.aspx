<%@ Page Language="C#" AutoEventWireup="true" Inherits="DorlaRix.NavError" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>PSW Share Web UI - Navigation Error</title>
    <link href="PSWShare.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="header">
            <asp:Image ID="KMLogo" runat="server" ImageUrl="~/Images/KMLogo.gif" OnPreRender="Control_PreRender" />
            <asp:Image ID="PSWSLogo" runat="server" ImageUrl="~/Images/PSWSLogo.gif" OnPreRender="Control_PreRender" />
        </div>
        <table class="panel">
            <tr><td class="caption"><asp:Label ID="Label1" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl1" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl2" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl3" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl4" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Button ID="LoginSelect" runat="server" OnClick="CloseBtn_Click" OnPreRender="Control_PreRender" /> <asp:Label ID="WaitLbl" runat="server" OnPreRender="Control_PreRender" /></td></tr>
        </table>
    </form>
</body>
</html>
