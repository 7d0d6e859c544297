<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Login" %>
<!DOCTYPE html>
<html>
<head><title>用户登录</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnl_default" runat="server"><h3>用户登录</h3></asp:Panel>
        <asp:Panel ID="pnl_blue" runat="server"><h3 style="color:#1b5fa8">用户登录</h3></asp:Panel>
        用户名：<asp:TextBox ID="txt_username" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_username" ErrorMessage="请输入用户名" /><br />
        密　码：<asp:TextBox ID="txt_pwd" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_pwd" ErrorMessage="请输入密码" /><br />
        <asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" />
        <a href="getpassword.aspx">忘记密码</a>
    </form>
</body>
</html>
