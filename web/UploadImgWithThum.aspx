<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.UploadImgWithThum" %>
<!DOCTYPE html>
<html>
<head><title>上传图片</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:TextBox ID="groupid" runat="server" Visible="false" />
        <asp:TextBox ID="catid" runat="server" Visible="false" />
        图片(jpg/png)：<asp:FileUpload ID="f" runat="server" /><br />
        <asp:Panel ID="pnl" runat="server">
            标题：<asp:TextBox ID="txt_title" runat="server" /><br />
            描述：<asp:TextBox ID="txt_description" runat="server" /><br />
        </asp:Panel>
        <asp:Button ID="Button1" runat="server" Text="下一步" OnClick="Button1_Click" />
    </form>
</body>
</html>
