<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Modules.VoteModule" %>
<%@ Register Src="~/UserControls/ModuleTitle.ascx" TagName="ModuleTitle" TagPrefix="uc1" %>
<asp:Literal ID="ltcss" runat="server" />
<div id="moduleblock" runat="server">
    <div id="moduleblocktitle" runat="server"><uc1:ModuleTitle ID="Title1" runat="server" /></div>
    <% System.Data.DataSet vote = global::Portal.BLL.VoteHelper.GetVoteByItemId(_itemid, -1);
       if (vote.Tables[0].Rows.Count > 0) { %>
    <div><%= vote.Tables[0].Rows[0]["subject"] %></div>
    <ul><% foreach (System.Data.DataRow q in vote.Tables[1].Rows) { %><li><%= q["question"] %> (<%= q["ps"] %>)</li><% } %></ul>
    <% } %>
</div>
