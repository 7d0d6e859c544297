<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Module_Mgr_Photo" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>图片管理</h3>
    类别：<asp:DropDownList ID="ddl_cat" runat="server" AutoPostBack="true" />
    <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" />
    <asp:Button ID="btnGen" runat="server" Text="生成首页幻灯片" OnClick="btnGen_Click" />
    <a href="../portal/focus.html" target="_blank">查看幻灯片</a>
    <input type="hidden" name="hf_ids" value="" />
    <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
        <ItemTemplate><tr>
            <td><input type="checkbox" name="hf_ids" value='<%# Eval("itemid") %>' /></td>
            <td><img src='<%# HttpUtility.HtmlAttributeEncode(Eval("thumpath").ToString()) %>' alt="" height="60" /></td>
            <td><%# HttpUtility.HtmlEncode(Eval("title").ToString()) %></td>
            <td><%# Eval("ispass").ToString() == "1" ? "已审核" : "未审核" %></td>
        </tr></ItemTemplate>
        <EmptyDataTemplate>暂无图片</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select itemid, title, thumpath, ispass from v_photoes where catid=@catid and istop=1 order by itemid desc">
        <SelectParameters>
            <asp:ControlParameter Name="catid" ControlID="ddl_cat" PropertyName="SelectedValue" Type="Int32" DefaultValue="0" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
