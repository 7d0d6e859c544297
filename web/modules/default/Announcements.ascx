<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.Announcements" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" /></div>
    <asp:Label ID="lbl_pagetitle" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_announce_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&announcecatid=<%# Eval("id") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
        <asp:HyperLink ID="Announce_Add" runat="server" Text="添加通知" />
        <% if (IsEditable) { %><a href='<%= ResolveUrl("~/admin/AnnounceCat.aspx") %>?mid=<%= ModuleId %>'>类别管理</a><% } %>
    </div>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><%# Eval("istop").ToString() == "1" ? "[置顶]" : "" %><a href="announce_detail.aspx?tabid=<%# _tabid %>&mid=<%# _mid %>&announcecatid=<%# _announcecatid %>&itemid=<%# Eval("itemid") %>"><%# Eval("title") %></a>
                <span><%# Eval("releasedepartment") %> <%# PortalHelper.GetDate(Eval("createdate")) %></span>
                <asp:HyperLink runat="server" Visible="<%# IsEditable %>" Text="编辑" NavigateUrl='<%# "~/admin/EditAnnouncements.aspx?mid=" + _mid + "&itemid=" + Eval("itemid") + "&announcecatid=" + _announcecatid + "&tabid=" + _tabid %>' /></li>
        </ItemTemplate>
        <EmptyDataTemplate>暂无通知</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</div>
