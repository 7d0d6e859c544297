<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditJob" MasterPageFile="~/admin/S.master" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>职位名称</td><td><asp:TextBox ID="jobtitle" runat="server" Width="400px" /></td></tr>
        <tr><td>工作地点</td><td><asp:TextBox ID="workplace" runat="server" /></td></tr>
        <tr><td>部门</td><td><asp:DropDownList ID="txt_dept" runat="server" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="txt_contactname" runat="server" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="txt_tel" runat="server" /></td></tr>
        <tr><td>邮件</td><td><asp:TextBox ID="txt_email" runat="server" /></td></tr>
        <tr><td>截止日期</td><td><asp:TextBox ID="showlong" runat="server" /></td></tr>
        <tr><td>职位描述</td><td><uc1:Editor ID="intro" runat="server" /></td></tr>
    </table>
    <asp:Button ID="updateButton" runat="server" Text="添加" OnClick="UpdateBtn_Click" />
    <asp:Button ID="toggleButton" runat="server" Text="显示/隐藏" OnClick="toggle_Click" />
    <asp:Button ID="deleteButton" runat="server" Text="删除" OnClick="DeleteBtn_Click" OnClientClick="return confirm('确定删除?');" />
    <asp:Button ID="cancelButton" runat="server" Text="返回" OnClick="CancelBtn_Click" />
</asp:Content>
