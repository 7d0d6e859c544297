<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditSinglePage" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    页面名称<asp:TextBox ID="catname" runat="server" />
    排序<asp:TextBox ID="txt_orderid" runat="server" Text="0" Width="40px" />
    <asp:Button ID="btn_add" runat="server" Text="添加" OnClick="Button1_Click" />
    <asp:Button ID="btn_back" runat="server" Text="返回" OnClick="CancelBtn_Click" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="itemid" AutoGenerateColumns="false" OnRowCommand="GridView1_RowCommand">
        <Columns>
            <asp:BoundField DataField="itemid" HeaderText="ID" />
            <asp:BoundField DataField="catname" HeaderText="页面名称" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
            <asp:HyperLinkField Text="编辑内容" DataNavigateUrlFields="itemid" DataNavigateUrlFormatString="SingPage.aspx?itemid={0}" Target="_blank" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select itemid, catname, orderid from portal_singlepage where moduleid=@moduleid order by orderid asc, itemid asc">
        <SelectParameters><asp:Parameter Name="moduleid" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
