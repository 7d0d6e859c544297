<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Tablayout" MasterPageFile="~/admin/S.master" Title="页面布局" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>模块类型 <asp:DropDownList ID="moduleType" runat="server"></asp:DropDownList>
        标题 <asp:TextBox ID="moduleTitle" runat="server"></asp:TextBox>
        位置 <asp:DropDownList ID="modulePanename" runat="server">
            <asp:ListItem Value="LeftPanel">左</asp:ListItem><asp:ListItem Value="ContentPanel" Selected="True">中</asp:ListItem><asp:ListItem Value="RightPanel">右</asp:ListItem></asp:DropDownList>
        <asp:Button ID="AddModuleBtn" runat="server" Text="添加模块" OnClick="AddModuleToPane_Click" /></p>
    <asp:Panel ID="pnl" runat="server">
    <table><tr>
        <td>左<br /><asp:ListBox ID="LeftPanel" runat="server" DataTextField="modulename" DataValueField="moduleid" Rows="8" Width="160"></asp:ListBox><br />
            <asp:ImageButton ID="LeftUpBtn" runat="server" ImageUrl="~/images/up.gif" AlternateText="上移" CommandName="up" CommandArgument="LeftPanel" OnClick="UpDown_Click" />
            <asp:ImageButton ID="LeftDownBtn" runat="server" ImageUrl="~/images/down.gif" AlternateText="下移" CommandName="down" CommandArgument="LeftPanel" OnClick="UpDown_Click" />
            <asp:ImageButton ID="LeftRightBtn" runat="server" ImageUrl="~/images/right.gif" AlternateText="右移" sourcepane="LeftPanel" targetpane="ContentPanel" OnClick="RightLeft_Click" />
            <asp:ImageButton ID="LeftEditBtn" runat="server" ImageUrl="~/images/edit.png" AlternateText="设置" CommandArgument="LeftPanel" OnClick="EditBtn_Click" />
            <asp:ImageButton ID="LeftDeleteBtn" runat="server" ImageUrl="~/images/delete.gif" AlternateText="删除" CommandArgument="LeftPanel" OnClick="DeleteBtn_Click" OnClientClick="return confirm('确定删除？')" /></td>
        <td>中<br /><asp:ListBox ID="ContentPanel" runat="server" DataTextField="modulename" DataValueField="moduleid" Rows="8" Width="160"></asp:ListBox><br />
            <asp:ImageButton ID="ContentUpBtn" runat="server" ImageUrl="~/images/up.gif" AlternateText="上移" CommandName="up" CommandArgument="ContentPanel" OnClick="UpDown_Click" />
            <asp:ImageButton ID="ContentDownBtn" runat="server" ImageUrl="~/images/down.gif" AlternateText="下移" CommandName="down" CommandArgument="ContentPanel" OnClick="UpDown_Click" />
            <asp:ImageButton ID="ContentLeftBtn" runat="server" ImageUrl="~/images/left.gif" AlternateText="左移" sourcepane="ContentPanel" targetpane="LeftPanel" OnClick="RightLeft_Click" />
            <asp:ImageButton ID="ContentRightBtn" runat="server" ImageUrl="~/images/right.gif" AlternateText="右移" sourcepane="ContentPanel" targetpane="RightPanel" OnClick="RightLeft_Click" />
            <asp:ImageButton ID="ContentEditBtn" runat="server" ImageUrl="~/images/edit.png" AlternateText="设置" CommandArgument="ContentPanel" OnClick="EditBtn_Click" />
            <asp:ImageButton ID="ContentDeleteBtn" runat="server" ImageUrl="~/images/delete.gif" AlternateText="删除" CommandArgument="ContentPanel" OnClick="DeleteBtn_Click" OnClientClick="return confirm('确定删除？')" /></td>
        <td>右<br /><asp:ListBox ID="RightPanel" runat="server" DataTextField="modulename" DataValueField="moduleid" Rows="8" Width="160"></asp:ListBox><br />
            <asp:ImageButton ID="RightUpBtn" runat="server" ImageUrl="~/images/up.gif" AlternateText="上移" CommandName="up" CommandArgument="RightPanel" OnClick="UpDown_Click" />
            <asp:ImageButton ID="RightDownBtn" runat="server" ImageUrl="~/images/down.gif" AlternateText="下移" CommandName="down" CommandArgument="RightPanel" OnClick="UpDown_Click" />
            <asp:ImageButton ID="RightLeftBtn" runat="server" ImageUrl="~/images/left.gif" AlternateText="左移" sourcepane="RightPanel" targetpane="ContentPanel" OnClick="RightLeft_Click" />
            <asp:ImageButton ID="RightEditBtn" runat="server" ImageUrl="~/images/edit.png" AlternateText="设置" CommandArgument="RightPanel" OnClick="EditBtn_Click" />
            <asp:ImageButton ID="RightDeleteBtn" runat="server" ImageUrl="~/images/delete.gif" AlternateText="删除" CommandArgument="RightPanel" OnClick="DeleteBtn_Click" OnClientClick="return confirm('确定删除？')" /></td>
    </tr></table>
    </asp:Panel>
    <p><a href="Tabs.aspx">返回页面管理</a></p>
</asp:Content>
