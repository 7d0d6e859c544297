<%@ Page Language="C#" AutoEventWireup="true" Inherits="Worklog.chagepwd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>修改密码</title></head>
<body>
    <form id="form1" runat="server">
        新密码：<asp:TextBox ID="pwd" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="pwd" ErrorMessage="请输入新密码" /><br />
        <asp:Button ID="btn_submit" runat="server" Text="修改" OnClick="btn_submit_Click" />
    </form>
</body>
</html>
