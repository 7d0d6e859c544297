<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditRss" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>RSS设置</h3>
    <div>RSS地址 <asp:TextBox ID="src" runat="server" Width="400" /></div>
    <div>条数 <asp:TextBox ID="number" runat="server" Text="10" /> 缓存(分钟) <asp:TextBox ID="cachetime" runat="server" Text="5" /></div>
    <div><asp:CheckBox ID="showdate" runat="server" Text="显示日期" /> <asp:CheckBox ID="showintro" runat="server" Text="显示简介" />
        <asp:CheckBox ID="isuseproxy" runat="server" Text="使用代理" AutoPostBack="true" OnCheckedChanged="isuseproxy_CheckedChanged" /></div>
    <asp:Panel ID="pnlproxy" runat="server">
        代理IP <asp:TextBox ID="ip" runat="server" /> 端口 <asp:TextBox ID="port" runat="server" Text="80" />
        用户名 <asp:TextBox ID="proxyusername" runat="server" /> 密码 <asp:TextBox ID="proxypassword" runat="server" />
    </asp:Panel>
    <asp:Button ID="Button1" runat="server" Text="更新" OnClick="UpdateBtn_Click" />
    <asp:Button ID="Button2" runat="server" Text="取消" OnClick="CancelBtn_Click" />
    <asp:Button ID="Button3" runat="server" Text="删除模块" OnClick="DelBtn_Click" />
</asp:Content>
