<%@ Page Language="C#" AutoEventWireup="true" Inherits="Basepage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>搜索结果: <%: Request.QueryString["key"] %></h3>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select itemid, moduleid, catid, tabid, title, adddate from v_news where isdeleted=0 and title like '%' + @key + '%' order by itemid desc">
        <SelectParameters><asp:QueryStringParameter Name="key" QueryStringField="key" Type="String" ConvertEmptyStringToNull="false" DefaultValue="" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:Repeater ID="rpt_list" runat="server" DataSourceID="SqlDataSource1">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate><li><a href="news_detail.aspx?tabid=<%# Eval("tabid") %>&mid=<%# Eval("moduleid") %>&newscatid=<%# Eval("catid") %>&itemid=<%# Eval("itemid") %>"><%# Eval("title") %></a> <%# PortalHelper.GetDate(Eval("adddate")) %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
