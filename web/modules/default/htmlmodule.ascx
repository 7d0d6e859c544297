<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.HtmlModule" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server" class="moduleblock">
    <div id="moduleblocktitle" runat="server" class="moduleblocktitle"><uc1:ModuleTitle ID="portaltitle" runat="server" />
        <% if (IsEditable) { %><a href='<%= ResolveUrl("~/admin/EditHtml.aspx") %>?mid=<%= ModuleId %>&amp;tabid=<%= TabId %>'>编辑</a><% } %></div>
    <asp:Literal ID="HtmlHolder" runat="server"></asp:Literal>
</div>
