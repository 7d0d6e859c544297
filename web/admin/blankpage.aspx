<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.blankpage" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>新建节点</h3>
    名称：<asp:TextBox ID="txt_pagename" runat="server" /><br />
    地址：<asp:TextBox ID="txt_pageurl" runat="server" /><br />
    <asp:Button ID="btn_Submit" runat="server" Text="确定" OnClick="btn_Submit_Click" />
    <asp:Button ID="Button2" runat="server" Text="取消" OnClick="CancelBtn_Click" />
</asp:Content>
