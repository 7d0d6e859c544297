<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Default" MasterPageFile="~/admin/S.master" Title="后台首页" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>版本：<asp:Label ID="lt_copyright" runat="server"></asp:Label></p>
    <p>路径：<asp:Label ID="lb_path" runat="server"></asp:Label></p>
    <p>模板：<asp:Button ID="btnred" runat="server" Text="粉红色" OnClick="btnred_Click" />
        <asp:Button ID="btnblue" runat="server" Text="淡蓝色" OnClick="btnblue_Click" /></p>
    <p><a href="Tabs.aspx">页面管理</a> | <a href="Moduledefinitions.aspx">模块类型</a> | <a href="../default.aspx">前台</a></p>
</asp:Content>
