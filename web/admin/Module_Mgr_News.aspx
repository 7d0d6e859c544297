<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Module_Mgr_News" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    类别<asp:DropDownList ID="ddl_cat" runat="server" AutoPostBack="true" />
    <asp:Button ID="btn_del" runat="server" Text="删除所选" OnClick="btn_del_Click" OnClientClick="return confirm('确定删除?');" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select itemid, title, username, adddate, click from v_news where catid=@catid and isdeleted=0 order by itemid desc">
        <SelectParameters><asp:ControlParameter Name="catid" ControlID="ddl_cat" PropertyName="SelectedValue" Type="Int32" DefaultValue="0" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th></th><th>标题</th><th>作者</th><th>日期</th><th>点击</th><th></th></tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><input type="checkbox" name="hf_ids" value="<%# Eval("itemid") %>" /></td><td><%# Eval("title") %></td><td><%# Eval("username") %></td>
            <td><%# PortalHelper.GetDate(Eval("adddate")) %></td><td><%# Eval("click") %></td><td><a href="AddNewsFlash.aspx?id=<%# Eval("itemid") %>">幻灯片</a></td></tr></ItemTemplate>
        <EmptyDataTemplate>暂无新闻</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
