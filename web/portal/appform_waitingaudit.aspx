<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.audit.waitaudit" Title="待我审批" %>
<%@ Register Src="~/UserControls/Menu.ascx" TagPrefix="uc" TagName="Menu" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Menu ID="Menu1" runat="server" />
<p>共 <asp:Label ID="lbl_total" runat="server" /> 条</p>
<asp:ListView ID="lv_lists" runat="server" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging" OnItemDataBound="lv_lists_ItemDataBound">
    <LayoutTemplate><table><tr><th>单号</th><th>表单</th><th>申请人</th><th>日期</th><th>进度</th><th>结果</th><th></th></tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate><tr><td><%# Eval("orderno") %></td><td><%# Eval("title") %></td><td><%# Eval("username") %></td><td><%# Eval("createdate") %></td>
        <td><asp:Label ID="lbl_process" runat="server" /></td><td><asp:Label ID="lbl_auditstatus" runat="server" /></td>
        <td><a href="appform_auditting.aspx?id=<%# Eval("id") %>&amp;treeid=<%# Eval("treeid") %>">审批</a> <a href="appform_auditlogs.aspx?id=<%# Eval("id") %>">记录</a><asp:Button ID="btn_del" runat="server" Visible="false" OnClick="btn_del_Click" /></td></tr></ItemTemplate>
    <EmptyDataTemplate>没有记录</EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
