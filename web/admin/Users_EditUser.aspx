<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.Users_EditUser" MasterPageFile="~/admin/S.master" Title="编辑用户" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
function ResetImg(s, b) { document.getElementById('<%= image_small.ClientID %>').value = s; document.getElementById('<%= image_big.ClientID %>').value = b; }
function SetDept(e) { if (e.target.rel) document.getElementById('<%= txt_department.ClientID %>').value = e.target.rel; return false; }
</script>
<table>
<tr><td>登录名</td><td><asp:TextBox ID="username" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="*" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="password" runat="server" TextMode="Password" /></td></tr>
<tr><td>显示名</td><td><asp:TextBox ID="txt_displayname" runat="server" /></td></tr>
<tr><td>部门</td><td><asp:TextBox ID="txt_department" runat="server" /><ul onclick="return SetDept(event);"><asp:Literal ID="lb_dept" runat="server" EnableViewState="false" /></ul></td></tr>
<tr><td>邮件</td><td><asp:TextBox ID="email" runat="server" /></td></tr>
<tr><td>电话</td><td><asp:TextBox ID="tel" runat="server" /></td></tr>
<tr><td>传真</td><td><asp:TextBox ID="fax" runat="server" /></td></tr>
<tr><td>办公室</td><td><asp:TextBox ID="office" runat="server" /></td></tr>
<tr><td>职务</td><td><asp:TextBox ID="txt_title" runat="server" /></td></tr>
<tr><td>员工号</td><td><asp:TextBox ID="txt_staffcode" runat="server" /></td></tr>
<tr><td>性别</td><td><asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem>男</asp:ListItem><asp:ListItem>女</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>头像</td><td><asp:TextBox ID="image_small" runat="server" /><asp:TextBox ID="image_big" runat="server" style="display:none" />
    <a href="#" onclick="window.open('Upload.aspx','','width=700,height=500');return false;">上传</a></td></tr>
<tr><td></td><td><asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" /><asp:CheckBox ID="cb_ismgr" runat="server" Text="部门领导" /><asp:CheckBox ID="cb_issec" runat="server" Text="分管领导" /></td></tr>
<tr><td>简介</td><td><asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Button ID="update" runat="server" Text="更新" OnClick="update_Click" />
<asp:Button ID="add" runat="server" Text="添加" OnClick="add_Click" />
<asp:Button ID="del" runat="server" Text="删除" OnClick="del_Click" CausesValidation="false" OnClientClick="return confirm('确定删除?');" />
<a href="Users_Lists.aspx">返回</a>
</asp:Content>
