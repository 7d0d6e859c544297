<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.UserControls.Menu" %>
<ul class="menu">
<li><a href="appform_waitingaudit.aspx">待我审批</a><asp:Label ID="lbl_audit" runat="server" /></li>
<li><a href="appform_waitingaudit.aspx?s=isprocess">我已审批</a></li>
<li><a href="appform_mymsg_lists.aspx">审批通知</a><asp:Label ID="lbl_msg" runat="server" /></li>
<li id="a_all_list" runat="server"><a href="appform_all_list.aspx">全部申请</a></li>
</ul>
