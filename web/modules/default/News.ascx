<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.News" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="portaltitle" runat="server" /></div>
    <asp:Label ID="lbl_pagetitle" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_news_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&newscatid=<%# Eval("catid") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
        <asp:HyperLink ID="News_Add" runat="server" Text="添加新闻" />
    </div>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><a href="news_detail.aspx?tabid=<%# _tabid %>&mid=<%# _mid %>&newscatid=<%# _newscatid %>&itemid=<%# Eval("itemid") %>"><%# Eval("title") %></a>
                <span><%# PortalHelper.GetDate(Eval("adddate")) %> 点击:<%# Eval("click") %></span>
                <asp:HyperLink runat="server" Visible="<%# IsEditable %>" Text="编辑" NavigateUrl='<%# "~/admin/EditNews.aspx?mid=" + _mid + "&itemid=" + Eval("itemid") + "&newscatid=" + _newscatid + "&tabid=" + _tabid %>' /></li>
        </ItemTemplate>
        <EmptyDataTemplate>暂无新闻</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</div>
