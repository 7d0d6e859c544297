<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.Admin.About_Intro" MasterPageFile="~/admin/Admin.master" Title="关于" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>企业门户系统</p>
</asp:Content>
