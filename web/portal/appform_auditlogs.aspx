<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.audit.auditlogs" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>审批记录</title></head>
<body><form id="form1" runat="server">
<asp:GridView ID="gv_logs" runat="server" AutoGenerateColumns="false" EmptyDataText="没有记录">
    <Columns>
        <asp:BoundField HeaderText="时间" DataField="createdate" />
        <asp:BoundField HeaderText="操作人" DataField="opusername" />
        <asp:BoundField HeaderText="结果" DataField="result" />
        <asp:BoundField HeaderText="内容" DataField="contents" />
    </Columns>
</asp:GridView>
</form></body></html>
