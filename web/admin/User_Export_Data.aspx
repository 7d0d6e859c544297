<%@ Page Language="C#" AutoEventWireup="true" Inherits="helpdesk.helpdesk.User_Export_Data" %>
<!DOCTYPE html>
<html><head><title>导出数据</title></head>
<body><form id="form1" runat="server">
<h3><asp:Label ID="lbl_title" runat="server" /></h3><asp:HiddenField ID="hf_sql" runat="server" />
<asp:Button ID="Button1" runat="server" Text="导出" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="返回" OnClientClick="location='Users_Lists.aspx';return false;" />
</form></body></html>
