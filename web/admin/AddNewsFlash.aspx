<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.AddNewsFlash" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    幻灯片标题<asp:TextBox ID="txttitle" runat="server" /><br />
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged" RepeatDirection="Horizontal">
        <asp:ListItem Value="0" Selected="True">图片地址</asp:ListItem><asp:ListItem Value="1">大图地址</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Panel ID="pnl0" runat="server">图片<asp:TextBox ID="image_small" runat="server" /></asp:Panel>
    <asp:Panel ID="pnl1" runat="server">大图<asp:TextBox ID="image_big" runat="server" /></asp:Panel>
    <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</asp:Content>
