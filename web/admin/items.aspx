<%@ Page Language="C#" %>
<html><head><title>设定问题选项</title></head>
<body><form id="form1" runat="server">
<asp:GridView ID="gv_items" runat="server" DataSourceID="sds_items" DataKeyNames="itemid" AutoGenerateColumns="false">
    <Columns><asp:BoundField HeaderText="选项" DataField="item" /><asp:CommandField ShowDeleteButton="true" DeleteText="删除" /></Columns>
</asp:GridView>
<asp:DetailsView ID="dv_item" runat="server" DataSourceID="sds_items" DefaultMode="Insert" AutoGenerateRows="false" >
    <Fields><asp:TemplateField HeaderText="选项"><InsertItemTemplate><asp:TextBox ID="item" runat="server" Text='<%# Bind("item") %>' /></InsertItemTemplate></asp:TemplateField><asp:CommandField ShowInsertButton="true" InsertText="添加" CancelText="取消" /></Fields>
</asp:DetailsView>
<asp:SqlDataSource ID="sds_items" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select itemid, item from survery_options where activeid=@activeid and id=@id order by itemid"
    InsertCommand="insert into survery_options(activeid, id, item) values(@activeid, @id, @item)"
    DeleteCommand="delete from survery_options where itemid=@itemid">
    <SelectParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /><asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" /></SelectParameters>
    <InsertParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /><asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" /><asp:Parameter Name="item" /></InsertParameters>
</asp:SqlDataSource>
</form></body></html>
