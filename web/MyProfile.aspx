<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.MyProfile" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>个人资料</title></head>
<body>
    <form id="form1" runat="server">
        用户名：<asp:TextBox ID="username" runat="server" ReadOnly="true" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="username" ErrorMessage="请输入用户名" /><br />
        密码：<asp:TextBox ID="password" runat="server" TextMode="Password" />
        确认：<asp:TextBox ID="confirmpassword" runat="server" TextMode="Password" /><br />
        邮件：<asp:TextBox ID="email" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="email" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*(\.\w+)*" ErrorMessage="邮件格式不对" /><br />
        部门：<asp:TextBox ID="txt_department" runat="server" /><asp:Literal ID="lb_dept" runat="server" /><br />
        显示名：<asp:TextBox ID="txt_displayname" runat="server" /><br />
        电话：<asp:TextBox ID="tel" runat="server" /> 传真：<asp:TextBox ID="fax" runat="server" /><br />
        办公室：<asp:TextBox ID="office" runat="server" /> 职务：<asp:TextBox ID="txt_title" runat="server" /><br />
        员工号：<asp:TextBox ID="txt_staffcode" runat="server" /><br />
        头像：<asp:TextBox ID="image_small" runat="server" /><asp:TextBox ID="image_big" runat="server" Visible="false" /><br />
        性别：<asp:DropDownList ID="ddl_sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList>
        <asp:CheckBox ID="cb_ismgr" runat="server" Text="经理" /> <asp:CheckBox ID="cb_issec" runat="server" Text="秘书" /> <asp:CheckBox ID="cb_isstaff" runat="server" Text="员工" /><br />
        简介：<asp:TextBox ID="txt_intro" runat="server" TextMode="MultiLine" /><br />
        <asp:Button ID="submit" runat="server" Text="保存" OnClick="submit_Click" />
    </form>
</body>
</html>
