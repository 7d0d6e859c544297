<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.UploadImgWithThum3" %>
<!DOCTYPE html>
<html>
<head><title>上传完成</title></head>
<body>
    <form id="form1" runat="server">上传完成</form>
</body>
</html>
