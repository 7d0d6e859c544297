<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.Pagedoc" %>
<div>
    <a href='pagedoc.aspx?treeid=<%= HttpUtility.UrlEncode(Request.QueryString["treeid"]) %>&mid=<%= module %>' target="_blank">上传文档</a>
    <a href='pagedoc.aspx?types=image&treeid=<%= HttpUtility.UrlEncode(Request.QueryString["treeid"]) %>&mid=<%= module %>' target="_blank">上传图片</a>
</div>
<asp:Repeater ID="rpt_subfolder" runat="server">
    <ItemTemplate><div><a href='default.aspx?tabid=<%# Eval("tabid") %>&treeid=<%# Eval("id") %>'>[目录] <%# Eval("pagename") %></a></div></ItemTemplate>
</asp:Repeater>
<asp:Repeater ID="rpt_list" runat="server" OnItemDataBound="rpt_list_ItemDataBound">
    <ItemTemplate><div>
        <asp:Image ID="imgurl" runat="server" />
        <a href='Binn.ashx?id=<%# Eval("id") %>&guid=<%# Eval("guid") %>' target="_blank"><%# Eval("filename") %></a>
        <%# Eval("murl").ToString() == "" ? "" : "<a href='" + Eval("murl") + "' target='_blank'>翻页浏览</a>" %>
        <asp:Label ID="lblSize" runat="server" />KB <%# Eval("username") %> <%# Eval("createdate") %>
        <asp:Panel ID="pnl_audit" runat="server" Visible="false"><%# Eval("ispass").ToString() == "1" ? "已审核" : "待审核" %></asp:Panel>
        <asp:Panel ID="pnl_edit" runat="server" Visible="false"><a href='../admin/Doc_Files.aspx?treeid=<%# HttpUtility.UrlEncode(Request.QueryString["treeid"]) %>'>管理</a></asp:Panel>
    </div></ItemTemplate>
</asp:Repeater>
<asp:Label ID="lbl_pagesize" runat="server" />
<asp:HiddenField ID="hf_pagesize" runat="server" Value="10" />
