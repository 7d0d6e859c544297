<%@ Page Language="C#" AutoEventWireup="true" Inherits="Survery.admin.step1" MasterPageFile="~/admin/Master/Step.Master" Title="表单信息" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table>
<tr><td>标题</td><td><asp:TextBox ID="title" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="title" ErrorMessage="*" /></td></tr>
<tr><td>开始日期</td><td><asp:TextBox ID="txt_startdate" runat="server" /></td></tr>
<tr><td>结束日期</td><td><asp:TextBox ID="txt_enddate" runat="server" /></td></tr>
<tr><td>部门</td><td><asp:DropDownList ID="txt_classname" runat="server" /></td></tr>
<tr><td>单号前缀</td><td><asp:TextBox ID="txt_prefix" runat="server" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="intro" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="cb_allowmultivote" runat="server" Text="允许多次提交" />
    <asp:CheckBox ID="cb_showinmyform" runat="server" Text="显示在我的表单" /></td></tr>
</table>
<asp:Button ID="LinkButton1" runat="server" Text="下一步" OnClick="LinkButton1_Click" />
<asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" CausesValidation="false" OnClientClick="return confirm('确定删除?');" />
</asp:Content>
