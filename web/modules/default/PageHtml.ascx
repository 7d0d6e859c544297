<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.PageHtml" %>
<script type="text/javascript">function ShowIframeNoScroll(u, w, h, t) { window.open(u, '', 'width=' + w + ',height=' + h + ',scrollbars=no'); }</script>
<asp:Panel ID="pnl_holder" runat="server" />
