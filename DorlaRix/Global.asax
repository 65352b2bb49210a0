<%@ Application Language="C#" Inherits="DorlaRix.Global" %>
