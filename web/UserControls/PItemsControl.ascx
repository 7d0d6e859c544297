<%@ Control Language="C#" AutoEventWireup="true" Inherits="Zalvatro.Web.UserControls.PItemsControl" %>
<asp:Label ID="lblname" runat="server" />
<asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowDeleting="gv_RowDeleting" OnRowEditing="gv_RowEditing"
    OnRowCancelingEdit="gv_RowCancelingEdit" OnRowUpdating="gv_RowUpdating">
    <Columns>
        <asp:CommandField ShowEditButton="true" EditText="编辑" UpdateText="更新" CancelText="取消" />
        <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
        <asp:BoundField DataField="name" HeaderText="名称" />
        <asp:BoundField DataField="value" HeaderText="值" />
    </Columns>
</asp:GridView>
<asp:TextBox ID="name" runat="server" /> <asp:TextBox ID="value" runat="server" />
<asp:Button ID="btn_add" runat="server" Text="添加" OnClick="AddRow" />
