<%@ Page Language="C#" AutoEventWireup="true" Inherits="Appform.Admin.Dept_User" %>
<!DOCTYPE html>
<html><head><title>通讯录</title></head>
<body><form id="form1" runat="server">
<asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_types_SelectedIndexChanged">
    <asp:ListItem Value="dept">按部门</asp:ListItem><asp:ListItem Value="office">按办公室</asp:ListItem><asp:ListItem Value="title">按职务</asp:ListItem></asp:RadioButtonList>
<p><asp:Repeater ID="rpt_cat" runat="server"><ItemTemplate><asp:LinkButton runat="server" Text='<%# Eval("name") %>' CommandArgument='<%# Eval("name") %>' OnClick="btnFilter" /> </ItemTemplate></asp:Repeater></p>
<table>
<tr><th>分组</th><th>姓名</th><th>部门</th><th>员工号</th><th>电话</th><th>邮件</th></tr>
<asp:Repeater ID="rpt_lists" runat="server"><ItemTemplate><tr><td><%# Eval("keys") %></td><td><%# Eval("displayname") %></td><td><%# Eval("dept") %></td>
<td><%# Eval("staffcode") %></td><td><%# Eval("tel") %></td><td><%# Eval("email") %></td></tr></ItemTemplate></asp:Repeater>
</table>
</form></body></html>
