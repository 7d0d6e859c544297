<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.audit.Audit" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>审批</title></head>
<body><form id="form1" runat="server">
<p><a href="appformdetail.aspx?id=<%= itemid %>&amp;treeid=<%= treeid %>" target="_blank">查看表单</a>
<a href="appform_auditlogs.aspx?id=<%= itemid %>" target="_blank">审批记录</a></p>
<table>
<tr><td>审批</td><td><asp:RadioButtonList ID="rbl_audit" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
    <asp:ListItem Value="1">同意</asp:ListItem><asp:ListItem Value="-1">不同意</asp:ListItem></asp:RadioButtonList>
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="rbl_audit" ErrorMessage="*" /></td></tr>
<tr><td>留言</td><td><asp:TextBox ID="txt_notes" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="cb_sendmail" runat="server" Text="邮件通知申请人" Checked="true" /></td></tr>
</table>
<asp:HiddenField ID="hf_logid" runat="server" /><asp:HiddenField ID="hf_appuid" runat="server" /><asp:HiddenField ID="hf_appemail" runat="server" />
<asp:Button ID="btn_submit" runat="server" Text="提交并转下一审批人" OnClick="Button1_Click" />
<asp:Button ID="btn_submit_2" runat="server" Text="审批完成" OnClick="Button1_Click" CommandArgument="finished" />
</form></body></html>
