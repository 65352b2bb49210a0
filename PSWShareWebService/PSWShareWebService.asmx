<%@ WebService Language="C#" Class="PSWShareWebService.PSWShareWebService" %>
