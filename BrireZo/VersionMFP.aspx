<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.VersionMFP" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>PSW Share MFP UI - Version</title>
    <link href="MFP.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="header">
            <asp:Image ID="Image1" runat="server" OnPreRender="Control_PreRender" />
            <asp:Image ID="Image7" runat="server" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="PreferencesSelect" runat="server" ImageUrl="~/Images/PreferencesSelect.gif" OnClick="PreferenceSelect_Click" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="VersionSelect" runat="server" ImageUrl="~/Images/VersionSelect.gif" OnClick="VersionSelect_Click" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="LogoffSelect" runat="server" ImageUrl="~/Images/LogoffSelect.gif" OnClick="LogoffSelect_Click" OnPreRender="Control_PreRender" />
        </div>
        <table class="panel">
            <tr><td><asp:Image ID="VersionBarImg" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td class="caption">PSW Share Web UI for MFP, version 2.0</td></tr>
            <tr><td><asp:Image ID="Image3" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr><td><asp:ImageButton ID="OKSelect" runat="server" ImageUrl="~/Images/OKSelect.gif" OnClick="OKSelect_Click" OnPreRender="Control_PreRender" /></td></tr>
        </table>
    </form>
</body>
</html>
