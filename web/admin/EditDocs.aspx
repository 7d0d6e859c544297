<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditDocs" MasterPageFile="~/admin/S.master" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:HiddenField ID="hf_length" runat="server" /><asp:HiddenField ID="hf_ext" runat="server" />
    <table>
        <tr><td>文档名称</td><td><asp:TextBox ID="docname" runat="server" Width="400px" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="docname" ErrorMessage="请输入文档名称" /></td></tr>
        <tr><td>部门</td><td><asp:DropDownList ID="categoryname" runat="server" /></td></tr>
        <tr><td>文件</td><td><asp:FileUpload ID="f" runat="server" /> <asp:CheckBox ID="cb_name" runat="server" Text="自动重命名" Checked="true" /><br />
            允许的类型: <asp:Label ID="lbl_allowext" runat="server" /></td></tr>
        <tr><td>或文档地址</td><td><asp:TextBox ID="txt_url" runat="server" Width="400px" /></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="docorder" runat="server" Text="0" Width="40px" /></td></tr>
        <tr><td>说明</td><td><uc1:Editor ID="intro" runat="server" /></td></tr>
    </table>
    <asp:Button ID="updateButton" runat="server" Text="添加" OnClick="UpdateBtn_Click" />
    <asp:Button ID="deleteButton" runat="server" Text="删除" OnClick="DeleteBtn_Click" CausesValidation="false" OnClientClick="return confirm('确定删除?');" />
    <asp:Button ID="cancelButton" runat="server" Text="返回" OnClick="CancelBtn_Click" CausesValidation="false" />
</asp:Content>
