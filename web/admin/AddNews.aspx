<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Addnews" MasterPageFile="~/admin/S.master" %>
<%@ Register Src="~/UserControls/Editor.ascx" TagName="Editor" TagPrefix="uc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="div_div" runat="server">
    <table>
        <tr><td>类别</td><td><asp:DropDownList ID="parentname" runat="server" /> <asp:HyperLink ID="hlcat" runat="server" /></td></tr>
        <tr><td>标题</td><td><asp:TextBox ID="title" runat="server" Width="400px" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="title" ErrorMessage="请输入标题" />
            <asp:CheckBox ID="bold" runat="server" Text="粗体" /><asp:CheckBox ID="italic" runat="server" Text="斜体" /><asp:CheckBox ID="underline" runat="server" Text="下划线" />
            <asp:DropDownList ID="color" runat="server"><asp:ListItem Value="#ffffff">颜色</asp:ListItem><asp:ListItem Value="#ff0000">红</asp:ListItem><asp:ListItem Value="#0000ff">蓝</asp:ListItem><asp:ListItem Value="#008000">绿</asp:ListItem></asp:DropDownList>
            字号<asp:TextBox ID="size" runat="server" Width="30px" />px</td></tr>
        <tr><td>简短标题</td><td><asp:TextBox ID="littletitle" runat="server" /></td></tr>
        <tr><td>跳转地址</td><td><asp:TextBox ID="url" runat="server" /></td></tr>
        <tr><td>标题图片</td><td><asp:TextBox ID="titleimg" runat="server" /></td></tr>
        <tr><td>标签</td><td><asp:TextBox ID="tags" runat="server" /></td></tr>
        <tr><td>分页</td><td>第<asp:DropDownList ID="pagecount" runat="server" AutoPostBack="true" OnSelectedIndexChanged="pagecount_SelectedIndexChanged" />页
            <asp:Button ID="insert" runat="server" Text="插入新页" OnClick="insert_Click" />
            <asp:Button ID="remove" runat="server" Text="删除本页" OnClick="remove_Click" CausesValidation="false" />
            <asp:CheckBox ID="cb_autodownpic" runat="server" Text="下载远程图片" /></td></tr>
        <tr><td>内容</td><td><uc1:Editor ID="contents" runat="server" /></td></tr>
        <tr><td>摘要</td><td><asp:TextBox ID="intro" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>来源</td><td><asp:TextBox ID="source" runat="server" /> 链接<asp:TextBox ID="sourcelink" runat="server" /></td></tr>
        <tr><td>作者</td><td><asp:TextBox ID="author" runat="server" /></td></tr>
        <tr><td>评论</td><td><asp:DropDownList ID="comment" runat="server"><asp:ListItem Value="0">不允许</asp:ListItem><asp:ListItem Value="1">允许</asp:ListItem></asp:DropDownList>
            置顶<asp:DropDownList ID="toptype" runat="server"><asp:ListItem Value="">普通</asp:ListItem><asp:ListItem Value="1">置顶</asp:ListItem></asp:DropDownList></td></tr>
    </table>
    </div>
    <asp:Button ID="submits" runat="server" Text="保存" OnClick="submits_Click" />
    <asp:Button ID="cancelButton" runat="server" Text="返回" OnClick="CancelBtn_Click" CausesValidation="false" />
</asp:Content>
