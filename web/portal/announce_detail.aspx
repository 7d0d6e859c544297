<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Announce_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lbl_pagetitle" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_announce_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&announcecatid=<%# Eval("id") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
    </div>
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <p><asp:Literal ID="lt_adddate" runat="server" /> 发布部门:<asp:HyperLink ID="hl_source" runat="server" /></p>
    <asp:Repeater ID="rpt_detail" runat="server"><ItemTemplate><p class="intro"><%# Eval("intro") %></p><div class="contents"><%# Eval("detail") %></div></ItemTemplate></asp:Repeater>
    <p><asp:HyperLink ID="hl_prev" runat="server" Text="上一条" /> <asp:HyperLink ID="hl_next" runat="server" Text="下一条" /></p>
    <img src="click.aspx?t=announce&amp;id=<%= _itemid %>" width="1" height="1" alt="" />
</asp:Content>
