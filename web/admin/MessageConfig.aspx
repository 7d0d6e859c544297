<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.MessageConfig" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>留言分类</h3>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="ds_msg" DataKeyNames="id" AutoGenerateColumns="false">
        <Columns>
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" DeleteText="删除" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="catname" HeaderText="分类" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
            <asp:BoundField DataField="sendto" HeaderText="接收人" />
            <asp:BoundField DataField="needaudit" HeaderText="需审核" />
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="ds_msg" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select id, catname, orderid, sendto, needaudit from portal_messagecat order by orderid asc, id asc"
        UpdateCommand="update portal_messagecat set catname=@catname, orderid=@orderid, sendto=@sendto, needaudit=@needaudit where id=@id"
        DeleteCommand="delete from portal_messagecat where id=@id" />
    分类 <asp:TextBox ID="catname" runat="server" />
    排序 <asp:TextBox ID="txt_orderid" runat="server" Text="0" />
    接收人 <asp:TextBox ID="txt_sendto" runat="server" />
    <asp:CheckBox ID="cb_needaudit" runat="server" Text="需要审核" />
    <asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="返回" OnClick="Button2_Click" />
</asp:Content>
