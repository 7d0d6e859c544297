<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Createpage" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>选择节点类型</h3>
    <asp:HyperLink ID="HyperLink1" runat="server" Text="HTML页面" /><br />
    <asp:HyperLink ID="HyperLink2" runat="server" Text="文档" /><br />
    <asp:HyperLink ID="HyperLink3" runat="server" Text="图片" /><br />
    <asp:HyperLink ID="HyperLink4" runat="server" Text="表单" /><br />
    <asp:HyperLink ID="HyperLink5" runat="server" Text="申请单" />
</asp:Content>
