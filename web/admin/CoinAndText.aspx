<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Survery.CoinAndText" %>
<html><head><title>设定分值与文本</title></head>
<body><form id="form1" runat="server">
<table>
<tr><td>分值</td><td><asp:DropDownList ID="coin" runat="server"><asp:ListItem>3</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>10</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>低</td><td><asp:TextBox ID="bad" runat="server" /></td></tr>
<tr><td>中</td><td><asp:TextBox ID="mid" runat="server" /></td></tr>
<tr><td>高</td><td><asp:TextBox ID="good" runat="server" /></td></tr>
</table>
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</form></body></html>
