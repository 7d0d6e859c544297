<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.click" %>
