<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.PageHtml" %>
<asp:Panel ID="pnl_holder" runat="server" />
