<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Recycle" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>回收站</h3>
    <a href="recycledetail.aspx?t=doc">文档</a> <asp:Label ID="lbl_doc" runat="server" /><br />
    <a href="recycledetail.aspx?t=pic">图片</a> <asp:Label ID="lbl_pic" runat="server" /><br />
    <a href="recycleform.aspx?t=form">表单</a> <asp:Label ID="lbl_form" runat="server" /><br />
    <a href="recyclecustomlist.aspx?t=customlist">申请单</a> <asp:Label ID="lbl_customlist" runat="server" />
</asp:Content>
