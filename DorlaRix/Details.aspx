<%@ Page Language="C#" AutoEventWireup="true" Inherits="PSWSharePCWebClient.Details" %>
<%@ Register TagPrefix="uc" TagName="LargeThumbNailView" Src="~/LargeThumbNailView.ascx" %>
<%@ Register TagPrefix="uc" TagName="PageNavigator" Src="~/PageNavigator.ascx" %>
<%@ Register TagPrefix="uc" TagName="PopupCalendar" Src="~/PopupCalendar.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>PSW Share Web UI</title>
    <link href="PSWShare.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript">
        // the thumbnails' links: a PDF (FileOpener.aspx) or its properties (FileProperties.aspx) in a window of its own
        function OpenPDFFile(url, windowName) {
            window.open(url, windowName, 'resizable=yes,scrollbars=yes');
            return false;
        }
        function OpenFileProp(url, windowName) {
            window.open(url, windowName, 'width=640,height=720,resizable=yes,scrollbars=yes');
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="header">
            <asp:Image ID="KMLogo" runat="server" ImageUrl="~/Images/KMLogo.gif" />
            <asp:Image ID="PSWSLogo" runat="server" ImageUrl="~/Images/PSWSLogo.gif" />
        </div>
        <table class="panel">
            <tr>
                <td><asp:Label ID="FolderLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:DropDownList ID="FolderDL" runat="server" AutoPostBack="true" OnSelectedIndexChanged="FolderDL_SelectedIndexChanged" /></td>
                <td><asp:Label ID="SizeLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td>
                    <asp:RadioButtonList ID="SizeRBL" runat="server" RepeatDirection="Horizontal" AutoPostBack="true"
                        OnSelectedIndexChanged="SizeRBL_SelectedIndexChanged" OnPreRender="Control_PreRender">
                        <asp:ListItem Value="Large" Selected="True" />
                        <asp:ListItem Value="Medium" />
                        <asp:ListItem Value="Small" />
                    </asp:RadioButtonList>
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="SearchNameLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td><asp:TextBox ID="SearchNameTB" runat="server" /></td>
                <td><asp:Label ID="ModifiedFromLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td>
                    <asp:TextBox ID="ModifiedFromTB" runat="server" Columns="10" />
                    <asp:Button ID="FromCalendarBtn" runat="server" OnClick="FromCalendarBtn_Click" OnPreRender="Control_PreRender" />
                    <asp:Label ID="ModifiedToLbl" runat="server" OnPreRender="Control_PreRender" />
                    <asp:TextBox ID="ModifiedToTB" runat="server" Columns="10" />
                    <asp:Button ID="ToCalendarBtn" runat="server" OnClick="ToCalendarBtn_Click" OnPreRender="Control_PreRender" />
                    <asp:CheckBox ID="SubFoldersCB" runat="server" OnPreRender="Control_PreRender" />
                    <asp:Button ID="SearchBtn" runat="server" OnClick="SearchBtn_Click" OnPreRender="Control_PreRender" />
                    <asp:Button ID="NewFilesBtn" runat="server" OnClick="NewFilesBtn_Click" OnPreRender="Control_PreRender" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="NewFolderLbl" runat="server" OnPreRender="Control_PreRender" /></td>
                <td colspan="3">
                    <asp:TextBox ID="NewFolderTB" runat="server" />
                    <asp:Button ID="CreateFolderBtn" runat="server" OnClick="CreateFolderBtn_Click" OnPreRender="Control_PreRender" />
                </td>
            </tr>
        </table>
        <uc:PopupCalendar ID="DateCalendar" runat="server" Visible="false" />
        <uc:PageNavigator ID="Navigator" runat="server"
            OnItemsPerPageChangedEvent="Navigator_ItemsPerPageChangedEvent" OnPageNavigationChangedEvent="Navigator_PageNavigationChangedEvent" />
        <uc:LargeThumbNailView ID="ThumbNailView" runat="server" />
    </form>
</body>
</html>
