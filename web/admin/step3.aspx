<%@ Page Language="C#" AutoEventWireup="true" Inherits="Survery.admin.step3" MasterPageFile="~/admin/Master/Step.Master" Title="问题选项" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:GridView ID="gv_options" runat="server" DataSourceID="SqlDataSource2" AutoGenerateColumns="false" EmptyDataText="没有选项">
    <Columns>
        <asp:BoundField HeaderText="序号" DataField="id" />
        <asp:BoundField HeaderText="问题" DataField="subject" />
        <asp:BoundField HeaderText="选项" DataField="item" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select o.id, s.subject, o.item from survery_options o inner join survery_subjects s on s.activeid=o.activeid and s.id=o.id where o.activeid=@activeid order by o.id, o.itemid">
    <SelectParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
<a href="step2.aspx?activeid=<%= Server.UrlEncode(Request.QueryString["activeid"]) %>">上一步</a>
<asp:LinkButton ID="LinkButton2" runat="server" Text="下一步" OnClick="Button1_Click" />
</asp:Content>
