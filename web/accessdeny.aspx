<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.accessdeny" %>
<!DOCTYPE html>
<html>
<head><title>无权访问</title></head>
<body>
    <form id="form1" runat="server">
        <h3>对不起，您无权访问该页面</h3>
        <a href="login.aspx">登录</a> | <a href="default.aspx">返回首页</a>
    </form>
</body>
</html>
