<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.Portal.ModuleTitle" %>
<div class="moduletitle"><%= NamingContainer is global::Portal.BLL.ModuleControl ? ((global::Portal.BLL.ModuleControl)NamingContainer).ModuleName : "" %></div>
