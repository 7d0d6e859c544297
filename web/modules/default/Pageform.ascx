<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.Pageform" %>
<asp:Repeater ID="rpt_list" runat="server" OnItemDataBound="rpt_list_ItemDataBound">
    <ItemTemplate><div>
        <asp:Panel ID="pnl_img" runat="server"><img src='<%# Eval("titleimg") %>' alt="" height="60" /></asp:Panel>
        <b><%# Eval("title") %></b> <%# Eval("username") %>
        <div><%# Eval("intro") %></div>
        <asp:Panel ID="pnl_audit" runat="server"><%# Eval("ispass").ToString() == "1" ? "已审核" : "待审核" %></asp:Panel>
        <asp:Panel ID="pn" runat="server" />
    </div></ItemTemplate>
</asp:Repeater>
<asp:Label ID="lbl_pagesize" runat="server" />
<asp:HiddenField ID="hf_pagesize" runat="server" Value="10" />
