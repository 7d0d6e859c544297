<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="pnl" runat="server">
        <table style="width:100%"><tr>
            <td style="width:22%;vertical-align:top"><asp:PlaceHolder ID="LeftPanel" runat="server" /></td>
            <td style="vertical-align:top"><asp:PlaceHolder ID="ContentPanel" runat="server" /></td>
            <td style="width:22%;vertical-align:top"><asp:PlaceHolder ID="RightPanel" runat="server" /></td>
        </tr></table>
    </asp:Panel>
</asp:Content>
