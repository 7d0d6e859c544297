<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.DeleteSampleData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>清除演示数据</title></head>
<body>
    <form id="form1" runat="server">
        清除所有演示数据（栏目、模块和内容）？ <asp:Button ID="Button1" runat="server" Text="清除" OnClick="Button1_Click" />
    </form>
</body>
</html>
