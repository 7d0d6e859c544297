<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.appform_setread" %>
