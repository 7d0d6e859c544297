<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.Users_SetRight" %>
<%@ Register Assembly="Portal" Namespace="Zalvatro.Controls" TagPrefix="zc" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>设置角色</title></head>
<body><form id="form1" runat="server">
<p>用户：<asp:Label ID="lbl_username" runat="server" /></p>
<zc:xMover ID="ctlRoles" runat="server" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
<asp:Button ID="reset" runat="server" Text="重置角色" OnClick="reset_Click" />
</form></body></html>
