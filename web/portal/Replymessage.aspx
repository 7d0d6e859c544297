<%@ Page Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Portal.Replymessage" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>回复留言</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:Editor ID="txt_contents" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="回复" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" Text="回复并审核" OnClick="Button2_Click" />
    </form>
</body>
</html>
