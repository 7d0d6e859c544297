<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Pagetreeedit" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>编辑节点</h3>
    <asp:HiddenField ID="hf_types" runat="server" />
    <asp:HyperLink ID="hl_back" runat="server" Text="返回页面树" /><br />
    名称：<asp:TextBox ID="txt_pagename" runat="server" /><br />
    地址：<asp:TextBox ID="txt_pageurl" runat="server" /><br />
    上级：<asp:DropDownList ID="ddl_parentname" runat="server"><asp:ListItem Value="0" Text="根节点" /></asp:DropDownList><br />
    类型：<asp:DropDownList ID="ddl_pagetype" runat="server">
        <asp:ListItem Value="pages" Text="HTML页面" />
        <asp:ListItem Value="pagedoc" Text="文档" />
        <asp:ListItem Value="pagephoto" Text="图片" />
        <asp:ListItem Value="pageform" Text="表单" />
        <asp:ListItem Value="pagevote" Text="申请单" />
    </asp:DropDownList><br />
    备注：<asp:TextBox ID="txt_note" runat="server" /><br />
    排序：<asp:TextBox ID="txt_orderid" runat="server" /><br />
    <asp:CheckBox ID="cb_needaudit" runat="server" Text="需要审核" />
    <asp:CheckBox ID="cb_ispublic" runat="server" Text="公开" /><br />
    <asp:Button ID="add" runat="server" Text="保存" OnClick="btnUpdate_Click" />
    <asp:Button ID="del" runat="server" Text="删除" OnClick="del_Click" />
    <asp:Button ID="Button1" runat="server" Text="查看" OnClick="Button1_Click" />
</asp:Content>
