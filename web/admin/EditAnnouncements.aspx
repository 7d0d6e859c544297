<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditAnnouncements" MasterPageFile="~/admin/S.master" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>标题</td><td><asp:TextBox ID="TitleField" runat="server" Width="400px" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TitleField" ErrorMessage="请输入标题" /></td></tr>
        <tr><td>发布部门</td><td><asp:DropDownList ID="releasedepart" runat="server" /></td></tr>
        <tr><td>日期</td><td><asp:TextBox ID="txt_createdate" runat="server" /> <asp:CheckBox ID="istop" runat="server" Text="置顶" /></td></tr>
        <tr><td>摘要</td><td><asp:TextBox ID="Intro" runat="server" TextMode="MultiLine" Width="400px" /></td></tr>
        <tr><td>内容</td><td><uc1:Editor ID="detail" runat="server" /></td></tr>
    </table>
    <asp:Button ID="updateButton" runat="server" Text="添加" OnClick="UpdateBtn_Click" />
    <asp:Button ID="deleteButton" runat="server" Text="删除" OnClick="DeleteBtn_Click" CausesValidation="false" OnClientClick="return confirm('确定删除?');" />
    <asp:Button ID="cancelButton" runat="server" Text="返回" OnClick="CancelBtn_Click" CausesValidation="false" />
</asp:Content>
