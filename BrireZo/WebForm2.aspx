<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.WebForm2" %>
<html>
<head><title>WebForm2</title></head>
<body>
</body>
</html>
