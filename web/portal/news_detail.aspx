<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Portal.News_detail" %>
<%@ Register TagPrefix="cc1" Namespace="SiteUtils" Assembly="Portal" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lbl_pagetitle" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_news_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&newscatid=<%# Eval("catid") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
    </div>
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <p><asp:Literal ID="lt_adddate" runat="server" /> 来源:<asp:HyperLink ID="hl_source" runat="server" /></p>
    <asp:Repeater ID="rpt_detail" runat="server"><ItemTemplate><div class="contents"><%# Eval("contents") %></div></ItemTemplate></asp:Repeater>
    <cc1:CollectionPager ID="cp" runat="server" PageSize="1" />
    <p><asp:HyperLink ID="hl_prev" runat="server" Text="上一篇" /> <asp:HyperLink ID="hl_next" runat="server" Text="下一篇" /></p>
    <img src="click.aspx?t=news&amp;id=<%= _itemid %>" width="1" height="1" alt="" />
</asp:Content>
