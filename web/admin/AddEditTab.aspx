<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.AddEditTab" MasterPageFile="~/admin/S.master" Title="编辑页面" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>名称</td><td><asp:TextBox ID="tabname" runat="server"></asp:TextBox></td></tr>
        <tr><td>顺序</td><td><asp:TextBox ID="taborder" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr id="tr_role" runat="server"><td>访问角色</td><td><asp:CheckBoxList ID="authRoles" runat="server" RepeatDirection="Horizontal"></asp:CheckBoxList></td></tr>
        <tr><td>顶部菜单</td><td><asp:RadioButtonList ID="istop" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="istop_SelectedIndexChanged">
            <asp:ListItem Value="1" Selected="True">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
        <tr id="tr1" runat="server"><td>链接地址</td><td><asp:TextBox ID="url" runat="server"></asp:TextBox></td></tr>
        <tr id="tr2" runat="server"><td>打开方式</td><td><asp:DropDownList ID="target" runat="server">
            <asp:ListItem Value="_self">本窗口</asp:ListItem><asp:ListItem Value="_blank">新窗口</asp:ListItem></asp:DropDownList></td></tr>
        <tr id="tr3" runat="server"><td>伪静态名</td><td><asp:TextBox ID="rewritename" runat="server"></asp:TextBox></td></tr>
    </table>
    <asp:TextBox ID="newtabid" runat="server" Visible="false"></asp:TextBox>
    <asp:Button ID="insert" runat="server" Text="添加" OnClick="insert_click" />
    <asp:Button ID="cancel" runat="server" Text="取消" OnClick="cancel_Click" />
</asp:Content>
