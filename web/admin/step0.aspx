<%@ Page Language="C#" AutoEventWireup="true" Inherits="Survery.admin.step0" MasterPageFile="~/admin/Master/Step.Master" Title="新建表单" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>第一步填写表单标题与有效期，第二步添加问题，第三步查看选项，第四步完成。</p>
<p><a href="step1.aspx?treeid=<%= Server.UrlEncode(Request.QueryString["treeid"]) %>">开始</a></p>
</asp:Content>
