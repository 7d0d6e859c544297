<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Pagecontents" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head><title>编辑HTML文本控件</title></head>
<body>
    <form id="form1" runat="server">
        标题：<asp:TextBox ID="txt_title" runat="server" /> <asp:CheckBox ID="cb_isshowtitle" runat="server" Text="显示标题" /><br />
        排序：<asp:TextBox ID="txt_orderid" runat="server" /><br />
        <uc1:Editor ID="contents" runat="server" />
        <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
