<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.Document" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="portaltitle" runat="server" /></div>
    <asp:Label ID="Label1" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_doc_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&doccatid=<%# Eval("id") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
        <asp:HyperLink ID="Doc_Add" runat="server" Text="添加文档" />
        <% if (IsEditable) { %><a href='<%= ResolveUrl("~/admin/DocCategory.aspx") %>?mid=<%= ModuleId %>'>类别管理</a><% } %>
    </div>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><a href="<%# Eval("path") %>" target="_blank" onclick="new Image().src='click.aspx?t=doc&id=docid_<%# Eval("itemid") %>'"><%# Eval("docname") %></a>
                <span><%# PortalHelper.GetDate(Eval("createdate")) %> 下载:<%# Eval("click") %></span>
                <asp:HyperLink runat="server" Visible="<%# IsEditable %>" Text="编辑" NavigateUrl='<%# "~/admin/EditDocs.aspx?mid=" + _mid + "&itemid=" + Eval("itemid") + "&doccat=" + _doccatid + "&tabid=" + _tabid %>' /></li>
        </ItemTemplate>
        <EmptyDataTemplate>暂无文档</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</div>
