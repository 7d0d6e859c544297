<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.ajax.SaveTabOrder" %>
