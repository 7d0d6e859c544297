<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.FrameModule" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<asp:Literal ID="ltcss" runat="server" />
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" />
        <% if (IsEditable) { %><a href="<%= ResolveUrl("~/admin/EditFrame.aspx") %>?mid=<%= ModuleId %>&tabid=<%= TabId %>">编辑</a><% } %></div>
    <iframe id="ifr" runat="server" frameborder="0"></iframe>
</div>
