<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditForums_ManageMenuSmall" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>论坛版块</h3> <a href="EditForums_MenuSmall.aspx">添加版块</a> <a href="EditForums_ManageMenuBig.aspx">分区管理</a>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="smallid" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="bigmenuname" HeaderText="分区" />
            <asp:TemplateField HeaderText="版块"><ItemTemplate><span<%# Eval("style") %>><%# Eval("smallmenuname") %></span></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="bordernames" HeaderText="版主" />
            <asp:BoundField DataField="isshow" HeaderText="显示" />
            <asp:BoundField DataField="smallorderid" HeaderText="排序" />
            <asp:HyperLinkField DataNavigateUrlFields="smallid" DataNavigateUrlFormatString="EditForums_MenuSmall.aspx?smallid={0}" Text="编辑" />
            <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select * from v_forums_menu order by bigorderid asc, smallorderid asc"
        DeleteCommand="delete from portal_forums_menusmall where smallid=@smallid" />
</asp:Content>
