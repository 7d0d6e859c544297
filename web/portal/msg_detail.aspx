<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Msg_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="lbl_pagetitle" runat="server" /></h3>
    <ul><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div>
        <asp:Repeater ID="rpt_msg_nav" runat="server">
            <ItemTemplate><a href='default.aspx?tabid=<%# _tabid %>&msgcatid=<%# Eval("id") %>'><%# Eval("catname") %></a> </ItemTemplate>
        </asp:Repeater>
    </div>
    <h2><asp:Label ID="lbl_title" runat="server" /></h2>
    <div><asp:Literal ID="lt_releasedept" runat="server" /> <asp:Literal ID="lt_username" runat="server" /> <asp:Literal ID="lt_adddate" runat="server" /> <asp:Label ID="lbl_adddate" runat="server" /></div>
    <div><asp:Label ID="lbl_detail" runat="server" /></div>
    <asp:Repeater ID="rpt_reply" runat="server">
        <ItemTemplate><div class="reply">回复：<%# Eval("contents") %> <%# Eval("replydate") %></div></ItemTemplate>
    </asp:Repeater>
    <asp:PlaceHolder ID="ph_reply" runat="server">
        <a href="msg_reply.aspx?itemid=<%= _itemid %>">回复</a>
        <a href="Replymessage.aspx?itemid=<%= _itemid %>">回复并审核</a>
        <a href="Deletemessage.aspx?itemid=<%= _itemid %>">删除</a>
        <a href="msg_mgr.aspx?tabid=<%= _tabid %>">留言管理</a>
    </asp:PlaceHolder>
    <div><asp:HyperLink ID="hl_prev" runat="server" Text="上一条" /> <asp:HyperLink ID="hl_next" runat="server" Text="下一条" /></div>
</asp:Content>
