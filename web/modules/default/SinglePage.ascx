<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.SinglePage" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" />
        <% if (IsEditable) { %><a href='<%= ResolveUrl("~/admin/EditSinglePage.aspx") %>?mid=<%= ModuleId %>&amp;tabid=<%= TabId %>'>编辑</a><% } %></div>
    <asp:Label ID="Label1" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_single_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&singlecatid=<%# Eval("catid") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
    </div>
    <asp:Label ID="contents" runat="server" />
</div>
