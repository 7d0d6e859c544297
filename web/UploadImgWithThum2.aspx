<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.UploadImgWithThum2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>裁剪缩略图</title></head>
<body>
    <form id="cropForm" runat="server">
        <img src='<%= ResolveUrl((string)Session["orginFile"] ?? "~/") %>' alt="" /><asp:Label ID="imgbig" runat="server" />
        <asp:Label ID="imgsmall" runat="server" /><br />
        x1 <input name="x1" value="0" size="4" /> y1 <input name="y1" value="0" size="4" />
        x2 <input name="x2" value="<%= flashwidth %>" size="4" /> y2 <input name="y2" value="<%= flashheight %>" size="4" />
        <asp:Button ID="Button1" runat="server" Text="裁剪" OnClick="Button1_Click" />
    </form>
</body>
</html>
