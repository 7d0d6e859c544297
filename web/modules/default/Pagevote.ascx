<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.Pagevote" %>
<a href='appform.aspx?treeid=<%= HttpUtility.UrlEncode(Request.QueryString["treeid"]) %>' target="_blank">填写</a>
<% if (cedit) { %><a href='../admin/step0.aspx?treeid=<%= HttpUtility.UrlEncode(Request.QueryString["treeid"]) %>' target="_blank">设计表单</a><% } %>
<asp:Repeater ID="rpt_list" runat="server" OnItemDataBound="rpt_list_ItemDataBound">
    <ItemTemplate><div>
        <a href='appformdetail.aspx?id=<%# Eval("id") %>&treeid=<%# Eval("treeid") %>' target="_blank"><%# Eval("title") %> <%# Eval("orderno") %></a>
        <%# Eval("username") %> <%# Eval("createdate") %>
        <asp:Panel ID="pnl_audit" runat="server"><%# Eval("auditstatus") %></asp:Panel>
        <span id="pnl_edit" runat="server"><a href='deletepagevote.aspx?id=<%# Eval("id") %>'>删除</a></span>
    </div></ItemTemplate>
</asp:Repeater>
<asp:Label ID="lbl_pagesize" runat="server" />
<asp:HiddenField ID="hf_pagesize" runat="server" Value="10" />
