<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.WebForm3" %>
<html>
<head><title>WebForm3</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="Button1" runat="server" Text="Button" OnClick="Button1_Click" />
    </form>
</body>
</html>
