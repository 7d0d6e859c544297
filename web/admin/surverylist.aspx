<%@ Page Language="C#" AutoEventWireup="true" Inherits="Voting.Admin.surverylist" MasterPageFile="~/admin/Master/Survery.Master" Title="表单列表" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><a href="step0.aspx">新建表单</a></p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound">
    <Columns>
        <asp:HyperLinkField HeaderText="标题" DataTextField="title" DataNavigateUrlFields="id" DataNavigateUrlFormatString="step1.aspx?activeid={0}" />
        <asp:BoundField HeaderText="开始" DataField="begintime" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField HeaderText="结束" DataField="endtime" DataFormatString="{0:yyyy-MM-dd}" />
    </Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select id, title, begintime, endtime, ispublicresult from survery_defineactive order by id desc" />
</asp:Content>
