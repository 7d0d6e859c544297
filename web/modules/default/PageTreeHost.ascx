<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.Modules.PageTreeHost" %>
<asp:TreeView ID="TreeView1" runat="server" ExpandDepth="-1" />
<asp:PlaceHolder ID="ph_content" runat="server" />
