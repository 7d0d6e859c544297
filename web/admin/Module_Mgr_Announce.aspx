<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Module_Mgr_Announce" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    类别<asp:DropDownList ID="ddl_cat" runat="server" AutoPostBack="true" />
    部门<asp:DropDownList ID="ddl_dept" runat="server" AutoPostBack="true" />
    <asp:Button ID="btn_del" runat="server" Text="删除所选" OnClick="btn_del_Click" OnClientClick="return confirm('确定删除?');" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select itemid, title, releasedepartment, username, createdate, istop from v_Announcements where catid=@catid and (@dept='' or releasedepartment=@dept) order by istop desc, itemid desc">
        <SelectParameters>
            <asp:ControlParameter Name="catid" ControlID="ddl_cat" PropertyName="SelectedValue" Type="Int32" DefaultValue="0" />
            <asp:ControlParameter Name="dept" ControlID="ddl_dept" PropertyName="SelectedValue" Type="String" ConvertEmptyStringToNull="false" DefaultValue="" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr><th></th><th>标题</th><th>部门</th><th>发布人</th><th>日期</th></tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
        <ItemTemplate><tr><td><input type="checkbox" name="hf_ids" value="<%# Eval("itemid") %>" /></td><td><%# Eval("istop").ToString() == "1" ? "[置顶]" : "" %><%# Eval("title") %></td>
            <td><%# Eval("releasedepartment") %></td><td><%# Eval("username") %></td><td><%# PortalHelper.GetDate(Eval("createdate")) %></td></tr></ItemTemplate>
        <EmptyDataTemplate>暂无通知</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
