<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Pagedoc" %>
<!DOCTYPE html>
<html>
<head><title>上传</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Panel ID="pnl_doc" runat="server" Visible="false">允许的类型：<asp:Label ID="lbl_allow" runat="server" /></asp:Panel>
        <asp:Panel ID="pnl_img" runat="server" Visible="false">允许的类型：.jpg .jpeg .gif .bmp .png</asp:Panel>
        <asp:CheckBox ID="CheckBox1" runat="server" Text="PDF转换为翻页书" AutoPostBack="true" OnCheckedChanged="CheckBox1_CheckedChanged" />
        <asp:Panel ID="pnl1" runat="server">
            <asp:FileUpload ID="f1" runat="server" /><br />
            <asp:FileUpload ID="f2" runat="server" /><br />
            <asp:FileUpload ID="f3" runat="server" /><br />
            <asp:FileUpload ID="f4" runat="server" /><br />
            <asp:FileUpload ID="f5" runat="server" /><br />
            <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
        </asp:Panel>
        <asp:Panel ID="pnl2" runat="server">
            PDF：<asp:FileUpload ID="file_pdf" runat="server" />
            <asp:Button ID="btn_Flip" runat="server" Text="转换并上传" OnClick="btn_Flip_Click" />
        </asp:Panel>
        <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
