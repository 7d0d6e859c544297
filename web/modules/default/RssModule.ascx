<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.RssModule" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<asp:Literal ID="ltcss" runat="server" />
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" />
        <% if (IsEditable) { %><a href="<%= ResolveUrl("~/admin/EditRss.aspx") %>?mid=<%= ModuleId %>&tabid=<%= TabId %>">编辑</a><% } %></div>
    <asp:DataList ID="dl_rss" runat="server">
        <ItemTemplate>
            <a href='<%# Eval("link") %>' target="_blank"><%# Eval("title") %></a>
            <%# isshowdate ? Eval("pubDate") : "" %>
            <%# isshowintro ? "<div>" + Eval("description") + "</div>" : "" %>
        </ItemTemplate>
    </asp:DataList>
</div>
