<%@ Page Language="C#" AutoEventWireup="true" Inherits="Helpdesk.Admin.Config_Email" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>邮件设置</h3>
    <div><asp:CheckBox ID="cb_issendmail" runat="server" Text="启用邮件" /></div>
    <div>用户名 <asp:TextBox ID="txt_username" runat="server" /></div>
    <div>密码 <asp:TextBox ID="txt_pwd" runat="server" /></div>
    <div>SMTP <asp:TextBox ID="txt_smtp" runat="server" /> 端口 <asp:TextBox ID="txt_port" runat="server" /></div>
    <div>发件地址 <asp:TextBox ID="txt_mail" runat="server" /> 发件人 <asp:TextBox ID="txt_friendlyname" runat="server" /></div>
    <asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" />
    <div>测试收件地址 <asp:TextBox ID="txt_testemail" runat="server" /> <asp:Button ID="test" runat="server" Text="发送测试邮件" OnClick="test_Click" /></div>
</asp:Content>
