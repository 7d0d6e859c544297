<%@ Page Language="C#" AutoEventWireup="true" Inherits="portal.portal.Msg_Reply" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>回复留言</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:Editor ID="HtmlEdit1" runat="server" />
        <asp:Button ID="btnReply" runat="server" Text="回复" OnClick="btnReply_Click" />
        <asp:Button ID="btnReplyAndPass" runat="server" Text="回复并审核" OnClick="btnReplyAndPass_Click" />
    </form>
</body>
</html>
