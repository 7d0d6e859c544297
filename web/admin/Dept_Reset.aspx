<%@ Page Language="C#" AutoEventWireup="true" Inherits="Appform.Admin.Dept_Reset" %>
<!DOCTYPE html>
<html><head><title>重建部门</title></head>
<body><form id="form1" runat="server">
<p>清空部门列表，并按用户资料中的部门重新生成。</p>
<asp:Button ID="Button2" runat="server" Text="重建部门" OnClick="Button1_Click" />
</form></body></html>
