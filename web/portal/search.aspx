<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.search" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:TextBox ID="TextBox1" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
</asp:Content>
