<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Deletemessage" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    确定删除此留言及其回复？ <asp:Button ID="Button1" runat="server" Text="删除" OnClick="Button1_Click" />
</asp:Content>
