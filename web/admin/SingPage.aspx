<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.SingPage" MasterPageFile="~/admin/S.master" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:Editor ID="detail" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
</asp:Content>
