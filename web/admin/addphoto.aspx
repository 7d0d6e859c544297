<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.addphoto" %>
<!DOCTYPE html>
<html>
<head><title>上传图片</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:FileUpload ID="FileUpload1" runat="server" /><br />
        <asp:FileUpload ID="FileUpload2" runat="server" /><br />
        <asp:FileUpload ID="FileUpload3" runat="server" /><br />
        <asp:FileUpload ID="FileUpload4" runat="server" /><br />
        <asp:FileUpload ID="FileUpload5" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
    </form>
</body>
</html>
