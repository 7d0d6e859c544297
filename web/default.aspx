<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal._Default" %>
<!DOCTYPE html>
<html>
<head><title>门户</title></head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
