<%@ Page Language="C#" AutoEventWireup="true" Inherits="Helpdesk.Install._Default" %>
<!DOCTYPE html>
<html>
<head><title>安装</title></head>
<body>
    <form id="form1" runat="server">
        <h3>门户安装</h3>
        服务器：<asp:TextBox ID="svr" runat="server" Text="127.0.0.1" /><br />
        数据库：<asp:TextBox ID="db" runat="server" Text="portal" /><br />
        用户名：<asp:TextBox ID="uid" runat="server" Text="sa" /><br />
        密　码：<asp:TextBox ID="pwd" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="安装" OnClick="Button1_Click" />
    </form>
</body>
</html>
