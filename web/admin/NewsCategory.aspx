<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.NewsCategory" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    类别名称<asp:TextBox ID="catname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="catname" ErrorMessage="请输入类别名称" />
    排序<asp:TextBox ID="orderid" runat="server" Text="0" Width="40px" />
    <asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="返回" OnClick="Button2_Click" CausesValidation="false" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="ObjectDataSource1" DataKeyNames="catid" AutoGenerateColumns="false">
        <Columns>
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" DeleteText="删除" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="catid" HeaderText="ID" ReadOnly="true" />
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="Portal.BLL.NewsHelper"
        SelectMethod="GetNewsCategory" UpdateMethod="UpdateNewsCategory" DeleteMethod="DeleteNewsCategory" OnUpdating="ObjectDataSource1_Updating">
        <SelectParameters>
            <asp:QueryStringParameter Name="moduleid" QueryStringField="mid" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="uid" Type="Int32" DefaultValue="-1" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="catid" Type="Int32" />
            <asp:Parameter Name="catname" Type="String" />
            <asp:Parameter Name="orderid" Type="String" />
        </UpdateParameters>
        <DeleteParameters><asp:Parameter Name="catid" Type="Int32" /></DeleteParameters>
    </asp:ObjectDataSource>
</asp:Content>
