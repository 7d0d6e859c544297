<%@ Page Language="C#" AutoEventWireup="true" Inherits="Survery.admin.step4" MasterPageFile="~/admin/Master/Step.Master" Title="完成" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>表单设计完成。</p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
    <Columns>
        <asp:HyperLinkField HeaderText="标题" DataTextField="title" DataNavigateUrlFields="id" DataNavigateUrlFormatString="step2.aspx?activeid={0}&op=edit" />
        <asp:BoundField HeaderText="问题数" DataField="num" />
        <asp:HyperLinkField Text="预览" DataNavigateUrlFields="treeid" DataNavigateUrlFormatString="../portal/appform.aspx?treeid={0}" Target="_blank" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select a.id, a.title, a.treeid, (select count(*) from survery_subjects s where s.activeid=a.id) as num from survery_defineactive a order by a.id desc" />
<a href="surverylist.aspx">返回列表</a>
</asp:Content>
