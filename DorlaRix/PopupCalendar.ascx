<%@ Control Language="C#" AutoEventWireup="true" Inherits="DorlaRix.PopupCalendar" %>
<asp:Panel ID="CalendarPanel" runat="server" CssClass="calendar" Style="position: absolute;">
    <asp:Calendar ID="CalendarCtrl" runat="server" OnSelectionChanged="CalendarCtrl_SelectionChanged" />
    <asp:Button ID="PopCalCloseBtn" runat="server" OnClick="PopCalCloseBtn_Click" OnPreRender="Control_PreRender" />
</asp:Panel>
