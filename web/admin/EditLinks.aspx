<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditLinks" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>链接</h3>
    <div>标题 <asp:TextBox ID="TitleField" runat="server" />
        <asp:RequiredFieldValidator ID="Req1" runat="server" ControlToValidate="TitleField" ErrorMessage="请输入标题" EnableClientScript="false" /></div>
    <div>地址 <asp:TextBox ID="UrlField" runat="server" />
        <asp:RequiredFieldValidator ID="Req2" runat="server" ControlToValidate="UrlField" ErrorMessage="请输入地址" EnableClientScript="false" /></div>
    <div>排序 <asp:TextBox ID="ViewOrderField" runat="server" Text="0" /> 目标 <asp:TextBox ID="target" runat="server" Text="_blank" /></div>
    <div>Logo <asp:TextBox ID="Logo" runat="server" /></div>
    <asp:Button ID="updateButton" runat="server" Text="添加" OnClick="UpdateBtn_Click" />
    <asp:Button ID="cancelButton" runat="server" Text="取消" OnClick="CancelBtn_Click" CausesValidation="false" />
    <asp:Button ID="deleteButton" runat="server" Text="删除" OnClick="DeleteBtn_Click" CausesValidation="false" />
</asp:Content>
