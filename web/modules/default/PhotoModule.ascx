<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.PhotoModule" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="portaltitle" runat="server" /></div>
    <asp:Label ID="Label1" runat="server" />
    <asp:Repeater ID="rpt_photo_nav" runat="server">
        <ItemTemplate><a href='?tabid=<%# _tabid %>&photocatid=<%# Eval("catid") %>'><%# Eval("catname") %></a> </ItemTemplate>
    </asp:Repeater>
    <div><asp:Literal ID="lt_bc" runat="server" /> <asp:HyperLink ID="Photo_Add" runat="server" Text="添加图片" /></div>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate><ul><li runat="server" id="itemPlaceholder" /></ul></LayoutTemplate>
        <ItemTemplate><li><a href='Photo_Detail.aspx?itemid=<%# Eval("itemid") %>&photocatid=<%# Eval("catid") %>&mid=<%# _mid %>&tabid=<%# _tabid %>'><img src='<%# Eval("thumpath") %>' alt="" /><br /><%# Eval("title") %></a></li></ItemTemplate>
        <EmptyDataTemplate>暂无图片</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="12" QueryStringField="page">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
</div>
