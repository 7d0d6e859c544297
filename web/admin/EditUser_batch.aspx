<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.EditUser_batch" %>
<!DOCTYPE html>
<html><head><title>批量设置部门</title></head>
<body><form id="form1" runat="server">
部门 <asp:DropDownList ID="ddl_dept" runat="server" />
<asp:Button ID="Button1" runat="server" Text="保存" OnClick="update_Click" />
</form></body></html>
