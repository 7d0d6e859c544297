<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.deny" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>投票</title></head>
<body>
    <form id="form1" runat="server">您不能投票或已经投过票了。</form>
</body>
</html>
