<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditFrame" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>框架设置</h3>
    <div>地址 <asp:TextBox ID="src" runat="server" Width="400" /></div>
    <div>宽 <asp:TextBox ID="frmwidth" runat="server" Text="0" /> 高 <asp:TextBox ID="frmheight" runat="server" Text="0" /></div>
    <asp:Button ID="Button1" runat="server" Text="更新" OnClick="UpdateBtn_Click" />
    <asp:Button ID="Button2" runat="server" Text="取消" OnClick="CancelBtn_Click" />
    <asp:Button ID="Button3" runat="server" Text="删除模块" OnClick="DelBtn_Click" />
</asp:Content>
