<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.auditpeople" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>提交审批</title></head>
<body><form id="form1" runat="server">
<table>
<tr><td>审批人</td><td><asp:TextBox ID="txt_auditpeople" runat="server" /> 登录名，多人用分号分隔<asp:HiddenField ID="hf_uid" runat="server" /></td></tr>
<tr><td>留言</td><td><asp:TextBox ID="txt_comm" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="cb_sendmail" runat="server" Text="邮件通知" Checked="true" /></td></tr>
</table>
<asp:Button ID="btnsubmit" runat="server" Text="提交" OnClick="btnsubmit_Click" />
</form></body></html>
