<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Survery.InitForm" %>
<html><head><title>表单初始化代码</title></head>
<body><form id="form1" runat="server">
<asp:TextBox ID="txt_clientsfun" runat="server" TextMode="MultiLine" Rows="15" Columns="80" />
<br /><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form></body></html>
