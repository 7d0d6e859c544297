<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Doc_Delete" %>
<!DOCTYPE html>
<html>
<head><title>删除目录</title></head>
<body>
    <form id="form1" runat="server">
        确定删除目录 <asp:Label ID="lbl_foldername" runat="server" /> 吗？
        <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" />
    </form>
</body>
</html>
