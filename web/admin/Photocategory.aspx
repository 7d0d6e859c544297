<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.PhotoCategory" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>图片类别</h3>
    类别名称：<asp:TextBox ID="catname" runat="server" />
    排序：<asp:TextBox ID="orderid" runat="server" Text="0" />
    <asp:Button ID="Button1" runat="server" Text="新增" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="返回" OnClick="Button2_Click" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="ObjectDataSource1" AutoGenerateColumns="false" DataKeyNames="catid">
        <Columns>
            <asp:BoundField DataField="catname" HeaderText="类别名称" />
            <asp:BoundField DataField="orderid" HeaderText="排序" />
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" DeleteText="删除" UpdateText="更新" CancelText="取消" />
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="Portal.BLL.PhotoHelper"
        SelectMethod="GetPhotoCategory" UpdateMethod="UpdatePhotoCategory" DeleteMethod="DeletePhotoCategory" OnUpdating="ObjectDataSource1_Updating">
        <SelectParameters>
            <asp:QueryStringParameter Name="moduleid" QueryStringField="mid" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="uid" Type="Int32" DefaultValue="-1" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="catid" Type="Int32" />
            <asp:Parameter Name="catname" Type="String" />
            <asp:Parameter Name="orderid" Type="String" />
            <asp:Parameter Name="mid" Type="Int32" />
        </UpdateParameters>
        <DeleteParameters>
            <asp:Parameter Name="catid" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
</asp:Content>
