<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.AppformDetail" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title></title><script type="text/javascript" src="../js/jquery.min.js"></script></head>
<body><form id="form1" runat="server">
<h2><asp:Label ID="lbl_title" runat="server" /></h2>
<asp:Label ID="lbl_expiredate" runat="server" />
<asp:Panel ID="pnl_intro" runat="server"><asp:Label ID="lbl_intro" runat="server" /></asp:Panel>
<p>单号：<asp:Label ID="lbl_orderno" runat="server" /> 编号：<asp:Label ID="lbl_id" runat="server" /> 日期：<asp:Label ID="lbl_dt" runat="server" /></p>
<table class="appform">
<tr><td class="tdLabel">姓名</td><td class="tdValue"><asp:TextBox ID="truename" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="truename" ErrorMessage="*" /></td>
<td class="tdLabel">部门</td><td class="tdValue"><asp:TextBox ID="dept" runat="server" /></td></tr>
<tr><td class="tdLabel">电话</td><td class="tdValue"><asp:TextBox ID="mobile" runat="server" /></td>
<td class="tdLabel">邮件</td><td class="tdValue"><asp:TextBox ID="email" runat="server" /></td></tr>
<asp:Panel ID="content" runat="server" />
</table>
<p><a href="appform_auditlogs.aspx?id=<%= Server.UrlEncode(Request.QueryString["id"]) %>">审批记录</a></p>
<script type="text/javascript"><asp:Literal ID="lt_clientfun" runat="server" /></script>
</form></body></html>
