<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.WebForm4" %>
<html>
<head><title>WebForm4</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
