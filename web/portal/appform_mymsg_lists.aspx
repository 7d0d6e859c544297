<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.appform_mymsg_lists" Title="审批通知" %>
<%@ Register Src="~/UserControls/Menu.ascx" TagPrefix="uc" TagName="Menu" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Menu ID="Menu1" runat="server" />
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="没有通知">
    <Columns>
        <asp:TemplateField HeaderText="通知"><ItemTemplate><a href="appform_auditting.aspx?id=<%# Eval("itemid") %>&amp;treeid=<%# Eval("treeid") %>" onclick="new Image().src='appform_setread.aspx?id=<%# Eval("id") %>';"><%# Eval("contents") %></a></ItemTemplate></asp:TemplateField>
        <asp:BoundField HeaderText="时间" DataField="createdate" />
        <asp:TemplateField HeaderText="状态"><ItemTemplate><%# Eval("isread").ToString() == "1" ? "已读" : "未读" %></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
    SelectCommand="select id, itemid, treeid, contents, createdate, isread from Portal_page_audit_log where toid=@toid order by id desc">
    <SelectParameters><asp:Parameter Name="toid" Type="Int32" DefaultValue="0" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
