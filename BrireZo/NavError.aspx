<%@ Page Language="C#" AutoEventWireup="true" Inherits="DorlaRix.NavError" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>PSW Share MFP UI - Navigation Error</title>
    <link href="MFP.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="header">
            <asp:Image ID="Image1" runat="server" OnPreRender="Control_PreRender" />
            <asp:Image ID="Image7" runat="server" OnPreRender="Control_PreRender" />
        </div>
        <table class="panel">
            <tr><td class="caption"><asp:Label ID="Label1" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl1" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl2" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl3" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:Label ID="NavErrorMsgLbl4" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:ImageButton ID="LoginSelect" runat="server" ImageUrl="~/Images/LoginSelect.gif" OnClick="CloseBtn_Click" OnPreRender="Control_PreRender" /></td></tr>
        </table>
    </form>
</body>
</html>
