<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.deletepagevote" %>
<!DOCTYPE html>
<html><head><title>删除</title></head>
<body><form id="form1" runat="server">
<p>确定删除这条记录？删除后可在回收站恢复。</p>
<asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" />
</form></body></html>
