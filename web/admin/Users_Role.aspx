<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.Users_Role" MasterPageFile="~/admin/S.master" Title="角色管理" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>角色名 <asp:TextBox ID="txt_catname" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="*" />
<asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></p>
<input type="hidden" name="hf_ids" value="" />
<asp:GridView ID="RoleList" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
    <Columns>
        <asp:TemplateField><ItemTemplate><input type="checkbox" name="hf_ids" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField HeaderText="角色" DataField="rolename" />
        <asp:HyperLinkField Text="成员" DataNavigateUrlFields="rolename" DataNavigateUrlFormatString="Users_Query.aspx?t=roles&name={0}" />
    </Columns>
</asp:GridView>
<asp:LinkButton ID="lb_delete" runat="server" Text="删除" OnClick="lb_delete_Click" CausesValidation="false" OnClientClick="return confirm('确定删除?');" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, rolename from users_roles order by id" />
</asp:Content>
