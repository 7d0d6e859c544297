<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.ajax_click" %>
<form id="form1" runat="server"></form>
