<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Portal.Photo_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_photo_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&photocatid=<%# Eval("catid") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
    </div>
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <p><asp:Literal ID="lt_description" runat="server" /></p>
    <asp:Repeater ID="rpt_photos" runat="server"><ItemTemplate><div class="photo"><img src='<%# Eval("picpath") %>' alt="" /><p><%# Eval("title") %></p></div></ItemTemplate></asp:Repeater>
    <p><asp:HyperLink ID="hl_prev" runat="server" Text="上一个相册" /> <asp:HyperLink ID="hl_next" runat="server" Text="下一个相册" /></p>
    <img src="click.aspx?t=photo&amp;id=<%= _itemid %>" width="1" height="1" alt="" />
</asp:Content>
