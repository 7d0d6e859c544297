<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.Users_Dept" MasterPageFile="~/admin/S.master" Title="部门管理" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>部门 <asp:TextBox ID="txt_catname" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="*" />
排序 <asp:TextBox ID="txt_orderid" runat="server" Columns="3" /> <asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
<a href="Dept_Reset.aspx">从用户重建部门</a></p>
<input type="hidden" name="hf_ids" value="" />
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
    <Columns>
        <asp:TemplateField><ItemTemplate><input type="checkbox" name="hf_ids" value="<%# Eval("id") %>" /><asp:HiddenField ID="hf_id" runat="server" Value='<%# Eval("id") %>' /></ItemTemplate></asp:TemplateField>
        <asp:HyperLinkField HeaderText="部门" DataTextField="catname" DataNavigateUrlFields="catname" DataNavigateUrlFormatString="Users_Query.aspx?t=dept&name={0}" />
        <asp:TemplateField HeaderText="排序"><ItemTemplate><asp:TextBox ID="txt_orderid" runat="server" Text='<%# Eval("orderid") %>' Columns="3" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:LinkButton ID="lb_update_order" runat="server" Text="更新排序" OnClick="lb_update_order_Click" CausesValidation="false" />
<asp:LinkButton ID="lb_delete" runat="server" Text="删除" OnClick="lb_delete_Click" CausesValidation="false" OnClientClick="return confirm('确定删除?');" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, catname, orderid from users_dept order by orderid, catname" />
</asp:Content>
