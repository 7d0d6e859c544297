<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.AnnounceCat" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    类别名称<asp:TextBox ID="catname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="catname" ErrorMessage="请输入类别名称" />
    排序<asp:TextBox ID="txt_orderid" runat="server" Text="0" Width="40px" />
    <asp:Button ID="btn_submits" runat="server" Text="添加" OnClick="btn_submits_Click" />
    <asp:Button ID="btn_cancel" runat="server" Text="返回" OnClick="cancel_Click" CausesValidation="false" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" AutoGenerateColumns="false">
        <Columns>
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" DeleteText="删除" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="true" />
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        OnSelecting="SqlDataSource1_Selecting" OnUpdating="SqlDataSource1_Updating"
        SelectCommand="select id, catname, orderid from Portal_Announcementscat where moduleid=@moduleid order by orderid asc, id asc"
        UpdateCommand="update Portal_Announcementscat set catname=@catname, orderid=@orderid, opusername=@opusername where id=@id"
        DeleteCommand="delete from Portal_Announcementscat where id=@id">
        <SelectParameters><asp:Parameter Name="moduleid" Type="Int32" /></SelectParameters>
        <UpdateParameters><asp:Parameter Name="catname" Type="String" /><asp:Parameter Name="orderid" Type="Int32" /><asp:Parameter Name="opusername" Type="String" /><asp:Parameter Name="id" Type="Int32" /></UpdateParameters>
        <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
    </asp:SqlDataSource>
</asp:Content>
