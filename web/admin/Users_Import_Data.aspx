<%@ Page Language="C#" AutoEventWireup="true" Inherits="helpdesk.helpdesk.Users_Import_Data" %>
<!DOCTYPE html>
<html><head><title>导入数据</title></head>
<body><form id="form1" runat="server">
<h3><asp:Label ID="lbl_title" runat="server" /></h3><asp:HiddenField ID="hf_tablename" runat="server" />
<p>.xls 文件，列：UID、登录名、显示名、员工号、电话、传真、邮件、职务、部门、性别、公司组织、自我简介</p>
<asp:FileUpload ID="FileUpload1" runat="server" /> <asp:CheckBox ID="cb_del" runat="server" Text="先清空原有数据" />
<asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="返回" OnClientClick="location='Users_Lists.aspx';return false;" />
</form></body></html>
