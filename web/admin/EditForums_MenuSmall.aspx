<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditForums_MenuSmall" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>论坛版块</h3>
    <div>分区 <asp:DropDownList ID="ddlBigId" runat="server" /></div>
    <div>名称 <asp:TextBox ID="menuname" runat="server" />
        <asp:CheckBox ID="bold" runat="server" Text="粗体" /> <asp:CheckBox ID="italic" runat="server" Text="斜体" /> <asp:CheckBox ID="underline" runat="server" Text="下划线" />
        <asp:DropDownList ID="color" runat="server">
            <asp:ListItem Value="#ffffff">默认颜色</asp:ListItem>
            <asp:ListItem Value="#ff0000">红色</asp:ListItem>
            <asp:ListItem Value="#0000ff">蓝色</asp:ListItem>
            <asp:ListItem Value="#008000">绿色</asp:ListItem>
        </asp:DropDownList>
        字号 <asp:TextBox ID="size" runat="server" Width="40" /></div>
    <div>描述 <asp:TextBox ID="description" runat="server" TextMode="MultiLine" /></div>
    <div>图片 <asp:TextBox ID="imgurl" runat="server" /></div>
    <div>排序 <asp:TextBox ID="orderid" runat="server" Text="0" /></div>
    <div>版主(逗号分隔) <asp:TextBox ID="bordernames" runat="server" /></div>
    <div>访问角色 <asp:CheckBoxList ID="authRoles" runat="server" RepeatDirection="Horizontal" /></div>
    <div><asp:CheckBox ID="cb_isshow" runat="server" Text="显示" Checked="true" /></div>
    <asp:Button ID="btnSubmit" runat="server" Text="添加" OnClick="btnSubmit_Click" />
    <asp:Button ID="Button1" runat="server" Text="返回" OnClick="Clear" />
</asp:Content>
