<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Moduledefinitions" MasterPageFile="~/admin/S.master" Title="模块类型" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:GridView ID="GridView1" runat="server" DataSourceID="ModuleDefinitionDataSource" DataKeyNames="id" AutoGenerateColumns="false">
        <Columns>
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" ButtonType="Button" EditText="编辑" DeleteText="删除" UpdateText="更新" CancelText="取消" />
            <asp:BoundField DataField="moduledefid" HeaderText="编号" />
            <asp:BoundField DataField="friendlyname" HeaderText="名称" />
            <asp:BoundField DataField="sourcefile" HeaderText="文件" />
            <asp:BoundField DataField="intro" HeaderText="说明" />
            <asp:BoundField DataField="cachetime" HeaderText="缓存时间" />
        </Columns>
    </asp:GridView>
    <asp:DetailsView ID="DetailsView1" runat="server" DataSourceID="ModuleDefinitionDataSource" DefaultMode="Insert" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="moduledefid" HeaderText="编号" />
            <asp:BoundField DataField="friendlyname" HeaderText="名称" />
            <asp:BoundField DataField="sourcefile" HeaderText="文件" />
            <asp:BoundField DataField="intro" HeaderText="说明" />
            <asp:BoundField DataField="cachetime" HeaderText="缓存时间" />
            <asp:CommandField ShowInsertButton="true" ButtonType="Button" InsertText="添加" CancelText="取消" />
        </Fields>
    </asp:DetailsView>
    <asp:ObjectDataSource ID="ModuleDefinitionDataSource" runat="server" TypeName="Portal.BLL.TabHelper"
        SelectMethod="GetModuleDefinition" InsertMethod="InsertModuleDefinition" UpdateMethod="UpdateModuleDefinition" DeleteMethod="DeleteModuleDefinition">
        <DeleteParameters><asp:Parameter Name="id" Type="Int32" /></DeleteParameters>
        <UpdateParameters><asp:Parameter Name="id" Type="Int32" /><asp:Parameter Name="moduledefid" Type="Int32" /><asp:Parameter Name="friendlyname" Type="String" />
            <asp:Parameter Name="sourcefile" Type="String" /><asp:Parameter Name="intro" Type="String" /><asp:Parameter Name="cachetime" Type="Int32" /></UpdateParameters>
        <InsertParameters><asp:Parameter Name="moduledefid" Type="Int32" /><asp:Parameter Name="friendlyname" Type="String" />
            <asp:Parameter Name="sourcefile" Type="String" /><asp:Parameter Name="intro" Type="String" /><asp:Parameter Name="cachetime" Type="Int32" /></InsertParameters>
    </asp:ObjectDataSource>
    <p><a href="default.aspx">后台首页</a></p>
</asp:Content>
