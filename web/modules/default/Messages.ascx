<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.Messages" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<%@ Register TagPrefix="cp" Namespace="SiteUtils" Assembly="Portal" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="portaltitle" runat="server" /><asp:Label ID="lbl_pagetitle" runat="server" /></div>
    <ul><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div>
        <asp:Repeater ID="rpt_msg_nav" runat="server">
            <ItemTemplate><a href='?tabid=<%# TabId %>&msgcatid=<%# Eval("id") %>'><%# Eval("catname") %></a> </ItemTemplate>
        </asp:Repeater>
        <asp:PlaceHolder ID="a_noreply" runat="server"><a href='<%= ResolveUrl("~/portal/msg_mgr.aspx") %>?tabid=<%= TabId %>'>留言管理</a></asp:PlaceHolder>
    </div>
    <ul>
        <asp:Repeater ID="ds_top" runat="server">
            <ItemTemplate><li><a href='<%# ResolveUrl("~/portal/msg_detail.aspx") %>?tabid=<%# TabId %>&itemid=<%# Eval("itemid") %>&msgcatid=<%# Eval("catid") %>'><%# Eval("title") %></a>
                <%# Eval("username") %> <%# Eval("adddate") %> 回复(<%# Eval("reply") %>)</li></ItemTemplate>
        </asp:Repeater>
    </ul>
    <cp:CollectionPager ID="pg" runat="server" PageSize="10" />
</div>
