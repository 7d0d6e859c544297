<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.Links" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<asp:Literal ID="ltcss" runat="server" />
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" />
        <% if (IsEditable) { %><a href="<%= ResolveUrl("~/admin/EditLinks.aspx") %>?mid=<%= ModuleId %>&tabid=<%= TabId %>">添加</a><% } %></div>
    <asp:DataList ID="myDataList" runat="server" OnItemDataBound="myDataList_ItemDataBound">
        <ItemTemplate>
            <asp:HyperLink ID="Hyperlink1" runat="server" Target='<%# Eval("target") %>' />
            <asp:HyperLink ID="editLink" runat="server" NavigateUrl="~/admin/EditLinks.aspx" Text="编辑" Visible="<%# IsEditable %>" />
        </ItemTemplate>
    </asp:DataList>
</div>
