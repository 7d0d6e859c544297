<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditForums_MenuBig" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>论坛分区</h3>
    <div>名称 <asp:TextBox ID="menuname" runat="server" /></div>
    <div>简介 <asp:TextBox ID="intro" runat="server" TextMode="MultiLine" /></div>
    <div>排序 <asp:TextBox ID="orderid" runat="server" Text="0" /></div>
    <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
    <asp:Button ID="Button1" runat="server" Text="返回" OnClick="Clear" />
</asp:Content>
