<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.WebForm1" %>
<html>
<head><title>WebForm1</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
