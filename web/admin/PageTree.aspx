<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.PageTree" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>页面树</h3>
    <a href='CreatePage.aspx?mid=<%= HttpUtility.UrlEncode(Request.QueryString["mid"]) %>'>新建节点</a>
    <asp:TreeView ID="TreeView1" runat="server" ExpandDepth="-1" />
</asp:Content>
