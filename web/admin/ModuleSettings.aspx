<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.ModuleSettings" MasterPageFile="~/admin/S.master" Title="模块设置" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>模块标题</td><td><asp:TextBox ID="modulename" runat="server"></asp:TextBox></td></tr>
        <tr><td>模块类型</td><td><asp:TextBox ID="modeftype" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>模块文件</td><td><asp:TextBox ID="modefurl" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
    </table>
    <asp:CheckBoxList ID="editroles" runat="server"></asp:CheckBoxList>
    <p><a href='PageTree.aspx?mid=<%= moduleId %>&amp;tabid=<%= tabId %>'>页面树</a></p>
    <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="返回" OnClick="Button2_Click" />
</asp:Content>
