<%@ Control Language="C#" AutoEventWireup="true" Inherits="Dotnet.Controls.HtmlEdit" %>
<asp:Panel ID="pnlmodule" runat="server"></asp:Panel>
<asp:TextBox ID="content" runat="server" TextMode="MultiLine" Width="600px" Height="300px"></asp:TextBox>
