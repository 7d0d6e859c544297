<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.Users_Lists" MasterPageFile="~/admin/S.master" Title="用户管理" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>部门 <asp:DropDownList ID="ddl_dept" runat="server" AutoPostBack="true" AppendDataBoundItems="true"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList>
<a href="Users_EditUser.aspx">添加用户</a> <a href="Users_Dept.aspx">部门</a> <a href="Users_Role.aspx">角色</a>
<a href="Users_Import_Data.aspx?types=users">导入</a></p>
<input type="hidden" name="hf_ids" value="" />
<table>
<tr><th></th><th>登录名</th><th>显示名</th><th>部门</th><th>邮件</th><th></th></tr>
<asp:Repeater ID="rpt_userlists" runat="server" DataSourceID="SqlDataSource1">
<ItemTemplate><tr><td><input type="checkbox" name="hf_ids" value="<%# Eval("uid") %>" /></td><td><%# Eval("username") %></td><td><%# Eval("displayname") %></td>
<td><%# Eval("department") %></td><td><%# Eval("email") %></td>
<td><a href="Users_EditUser.aspx?id=<%# Eval("uid") %>">编辑</a> <a href="Users_SetRight.aspx?id=<%# Eval("uid") %>">角色</a></td></tr></ItemTemplate>
</asp:Repeater>
</table>
<asp:LinkButton ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" OnClientClick="return confirm('确定删除?');" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select uid, username, displayname, department, email from users_users where @dept='' or department=@dept order by uid">
    <SelectParameters><asp:ControlParameter Name="dept" ControlID="ddl_dept" PropertyName="SelectedValue" ConvertEmptyStringToNull="false" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
