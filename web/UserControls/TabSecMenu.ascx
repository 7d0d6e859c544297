<%@ Control Language="C#" AutoEventWireup="true" Inherits="Portal.UserControls.TabSecMenu" %>
<a href='<%= Request.Path %>?sectype=<%= sectype %>&amp;tabid=<%= tabid %>&amp;roletype=0'>浏览权限</a> |
<a href='<%= Request.Path %>?sectype=<%= sectype %>&amp;tabid=<%= tabid %>&amp;roletype=1'>编辑权限</a> |
<a href='<%= Request.Path %>?sectype=<%= sectype %>&amp;tabid=<%= tabid %>&amp;roletype=2'>设计权限</a>
