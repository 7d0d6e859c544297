<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditHtml" MasterPageFile="~/admin/S.master" Title="编辑HTML" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:RadioButtonList ID="isservercode" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="isservercode_SelectedIndexChanged">
        <asp:ListItem Value="0">HTML/JS</asp:ListItem><asp:ListItem Value="1">服务器代码</asp:ListItem><asp:ListItem Value="2">简单文本</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Panel ID="pnlNeedJs" runat="server"><p>可输入HTML和JavaScript</p></asp:Panel>
    <asp:Panel ID="pnl_intro" runat="server"><p>输入CallerHelper的方法调用，例如 GetNews(5)</p></asp:Panel>
    <uc1:Editor ID="htmltext" runat="server" />
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="UpdateBtn_Click" />
        <asp:Button ID="Button2" runat="server" Text="取消" OnClick="CancelBtn_Click" />
        <asp:Button ID="Button3" runat="server" Text="删除模块" OnClick="DelBtn_Click" OnClientClick="return confirm('确定删除？')" /></p>
</asp:Content>
