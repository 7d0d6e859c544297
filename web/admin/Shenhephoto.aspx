<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Shenhephoto" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>图片审核</h3>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" EmptyDataText="没有待审核的图片">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /><asp:Label ID="Label1" runat="server" Text='<%# Eval("itemid") %>' Visible="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="图片">
                <ItemTemplate><img src='<%# Eval("thumpath") %>' alt="" height="60" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:BoundField DataField="username" HeaderText="上传者" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="Button1" runat="server" Text="审核通过" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="删除" OnClick="Button2_Click" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select itemid, title, thumpath, username from portal_photoes where ispass=0 order by groupid asc, itemid asc" />
</asp:Content>
