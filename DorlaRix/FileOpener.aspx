<%@ Page Language="C#" AutoEventWireup="true" Inherits="PSWSharePCWebClient.FileOpener" %>
