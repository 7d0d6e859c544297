<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Deletephoto" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>删除图片</title></head>
<body>
    <form id="form1" runat="server">
        确定删除该图片吗？ <asp:Button ID="Button1" runat="server" Text="删除" OnClick="Button1_Click" />
    </form>
</body>
</html>
