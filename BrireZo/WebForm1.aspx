<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.WebForm5" %>
<html>
<head><title>WebForm1</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
