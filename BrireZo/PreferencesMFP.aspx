<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.PreferencesMFP" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>PSW Share MFP UI - Preferences</title>
    <link href="MFP.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="header">
            <asp:Image ID="Image1" runat="server" OnPreRender="Control_PreRender" />
            <asp:Image ID="Image7" runat="server" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="PreferencesSelect" runat="server" ImageUrl="~/Images/PreferencesSelect.gif" OnClick="PreferenceSelect_Click" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="VersionSelect" runat="server" ImageUrl="~/Images/VersionSelect.gif" OnClick="VersionPageSelect_Click" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="LogoffSelect" runat="server" ImageUrl="~/Images/LogoffSelect.gif" OnClick="LogoffSelect_Click" OnPreRender="Control_PreRender" />
        </div>
        <table class="panel">
            <tr><td colspan="2" class="caption"><asp:Label ID="PrefCaptionLbl" runat="server" OnPreRender="Control_PreRender" /></td></tr>
            <tr>
                <td><asp:Label ID="MFPViewLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:RadioButtonList ID="MFPViewRBL" runat="server" RepeatDirection="Horizontal" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="ThumbNailSizeLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:RadioButtonList ID="ThumbNailSizeRBL" runat="server" RepeatDirection="Horizontal" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="NewFilePeriodLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:DropDownList ID="NewFilePeriodDL" runat="server" /></td>
            </tr>
            <tr><td></td><td><asp:ImageButton ID="OKSelect" runat="server" ImageUrl="~/Images/OKSelect.gif" OnClick="SaveSelect_Click" OnPreRender="Control_PreRender" /></td></tr>
        </table>
    </form>
</body>
</html>
