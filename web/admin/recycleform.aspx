<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.recycleform" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>回收站</title></head>
<body>
    <form id="form1" runat="server">
        <a href="recycle.aspx">回收站</a>
        <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="回收站为空">
            <Columns>
                <asp:TemplateField><ItemTemplate><input type="checkbox" name="hf_ids" value='<%# Eval("id") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="title" HeaderText="名称" />
                <asp:BoundField DataField="username" HeaderText="用户" />
                <asp:BoundField DataField="createdate" HeaderText="日期" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="btn_restore" runat="server" Text="还原" OnClick="btn_restore_Click" />
        <asp:Button ID="btn_del" runat="server" Text="彻底删除" OnClick="btn_del_Click" />
    </form>
</body>
</html>
