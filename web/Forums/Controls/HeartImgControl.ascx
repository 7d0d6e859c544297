<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Forums.Controls.HeartImgControl" %>
<asp:RadioButtonList ID="rblHeart" runat="server" RepeatDirection="Horizontal" RepeatColumns="8" />
