<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.PageTreeHost" %>
<asp:TreeView ID="TreeView1" runat="server" ExpandDepth="-1" />
<asp:PlaceHolder ID="ph_content" runat="server" />
<asp:Panel ID="pnl_photo" runat="server" Visible="false">
    <asp:HyperLink ID="hl_upload" runat="server" Target="_blank" Text="上传图片" />
    <asp:Repeater ID="rpt_photo" runat="server">
        <ItemTemplate><a href='Binn.ashx?types=o&id=<%# Eval("id") %>' target="_blank"><img src='Binn.ashx?types=s&id=<%# Eval("id") %>' alt='<%# Eval("filename") %>' /></a></ItemTemplate>
    </asp:Repeater>
</asp:Panel>
