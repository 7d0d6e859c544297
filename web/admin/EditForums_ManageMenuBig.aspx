<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditForums_ManageMenuBig" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>论坛分区</h3> <a href="EditForums_memuBig.aspx">添加分区</a> <a href="EditForums_ManageMenuSmall.aspx">版块管理</a>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="bigid" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="bigmenuname" HeaderText="分区" />
            <asp:BoundField DataField="intro" HeaderText="简介" />
            <asp:BoundField DataField="bigorderid" HeaderText="排序" />
            <asp:HyperLinkField DataNavigateUrlFields="bigid" DataNavigateUrlFormatString="EditForums_memuBig.aspx?bigid={0}" Text="编辑" />
            <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select bigid, bigmenuname, intro, bigorderid from v_forums_menubig order by bigorderid asc"
        DeleteCommand="delete from portal_forums_menubig where bigid=@bigid; delete from portal_forums_menusmall where bigid=@bigid" />
</asp:Content>
