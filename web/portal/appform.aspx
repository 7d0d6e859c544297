<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Survery.AppForm" %>
<!DOCTYPE html>
<html><head runat="server"><title></title>
<script type="text/javascript">
function CheckItem(s, a) { var c = document.getElementById(s.id.split('Validator_')[1]); a.IsValid = c != null && c.querySelectorAll('input:checked').length > 0; }
function ShowCalendar(t) { t.type = 'date'; }
</script></head>
<body><form id="form1" runat="server">
<h2><asp:Label ID="lbl_title" runat="server" /></h2>
<asp:Label ID="lbl_expiredate" runat="server" />
<asp:Panel ID="pnl_intro" runat="server"><asp:Label ID="lbl_intro" runat="server" /></asp:Panel>
<table class="appform">
<tr><td class="tdLabel">姓名</td><td class="tdValue"><asp:TextBox ID="truename" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="truename" ErrorMessage="*" ForeColor="Red" /></td>
<td class="tdLabel">部门</td><td class="tdValue"><asp:TextBox ID="dept" runat="server" /></td></tr>
<tr><td class="tdLabel">电话</td><td class="tdValue"><asp:TextBox ID="mobile" runat="server" /></td>
<td class="tdLabel">邮件</td><td class="tdValue"><asp:TextBox ID="email" runat="server" /></td></tr>
<asp:Panel ID="content" runat="server" />
</table>
<asp:Button ID="Button1" runat="server" Text="提交" OnClick="Button1_Click" />
<asp:Panel ID="pnl_InitForm" runat="server"><asp:Literal ID="lt_serverfun" runat="server" /><script type="text/javascript"><asp:Literal ID="lt_clientfun" runat="server" /></script></asp:Panel>
</form></body></html>
