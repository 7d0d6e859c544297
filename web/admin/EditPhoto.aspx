<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.EditPhoto" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>新建相册</h3>
    <a href='Photocategory.aspx?mid=<%= moduleId %>'>类别管理</a><br />
    标题：<asp:TextBox ID="txt_title" runat="server" /><br />
    描述：<asp:TextBox ID="txt_description" runat="server" /><br />
    链接：<asp:TextBox ID="txt_url" runat="server" /><br />
    <asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" />
    <asp:Button ID="cancelButton" runat="server" Text="返回" OnClick="CancelBtn_Click" CausesValidation="false" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" DataKeyNames="itemid">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:TemplateField HeaderText="图片">
                <ItemTemplate><img src='<%# Eval("thumpath") %>' alt="" height="60" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:PlaceHolder runat="server" Visible='<%# Eval("istop").ToString() == "1" %>'>
                        <a href='../UploadImgWithThum.aspx?istop=1&id=<%# Eval("itemid") %>&groupid=<%# Eval("groupid") %>&catid=<%# Eval("catid") %>' target="_blank">上传封面</a>
                        <a href='addphoto.aspx?groupid=<%# Eval("groupid") %>&catid=<%# Eval("catid") %>' target="_blank">批量上传</a>
                        <a href='../UploadImgWithThum.aspx?id=<%# Eval("itemid") %>&groupid=<%# Eval("groupid") %>&catid=<%# Eval("catid") %>' target="_blank">上传裁剪图片</a>
                    </asp:PlaceHolder>
                    <a href='DeletePhoto.aspx?itemid=<%# Eval("itemid") %>'>删除</a>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnSelecting="SqlDataSource1_Selecting"
        SelectCommand="select itemid, groupid, catid, title, thumpath, istop from portal_photoes where uid=@uid and catid=@catid order by groupid desc, istop desc, itemid asc">
        <SelectParameters>
            <asp:Parameter Name="uid" Type="Int32" />
            <asp:QueryStringParameter Name="catid" QueryStringField="photocat" Type="Int32" DefaultValue="0" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
