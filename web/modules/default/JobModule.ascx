<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.JobModule" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" /></div>
    <asp:Label ID="Label1" runat="server" />
    <ul class="breadcrumb"><asp:Literal ID="lt_bc" runat="server" /></ul>
    <div class="catnav">
        <asp:Repeater ID="rpt_job_nav" runat="server"><ItemTemplate><a href="default.aspx?tabid=<%# _tabid %>&jobcatid=<%# Eval("id") %>"><%# Eval("catname") %></a> </ItemTemplate></asp:Repeater>
        <asp:HyperLink ID="Job_Add" runat="server" Text="发布职位" />
        <% if (IsEditable) { %><a href='<%= ResolveUrl("~/admin/JobCat.aspx") %>?mid=<%= ModuleId %>'>类别管理</a><% } %>
    </div>
    <asp:ListView ID="lv_lists" runat="server">
        <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><%# Eval("jobtitle") %> <span><%# Eval("workplace") %> <%# Eval("dept") %> <%# PortalHelper.GetDate(Eval("showlong")) %></span>
                <div><%# Eval("intro") %></div>
                <div>联系人：<%# Eval("contactname") %> 邮件：<%# Eval("email") %> 电话：<%# Eval("tel") %></div>
                <%# Eval("hidden").ToString() == "1" ? "[已隐藏]" : "" %>
                <asp:HyperLink runat="server" Visible="<%# IsEditable %>" Text="编辑" NavigateUrl='<%# "~/admin/EditJob.aspx?mid=" + _mid + "&itemid=" + Eval("itemid") + "&jobcat=" + _jobcatid + "&tabid=" + _tabid %>' /></li>
        </ItemTemplate>
        <EmptyDataTemplate>暂无职位</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</div>
