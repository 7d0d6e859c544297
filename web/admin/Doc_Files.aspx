<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Doc_Files" %>
<!DOCTYPE html>
<html>
<head><title>文件列表</title></head>
<body>
    <form id="form1" runat="server">
        目录：<asp:Label ID="lbl_foldername" runat="server" />
        文件名：<asp:TextBox ID="txt_filename" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="搜索" />
        <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" />
        <asp:ListView ID="lv_lists" runat="server" DataSourceID="SqlDataSource1">
            <LayoutTemplate><table><tr runat="server" id="itemPlaceholder" /></table></LayoutTemplate>
            <ItemTemplate><tr>
                <td><input type="checkbox" name="hf_ids" value='<%# Eval("id") %>' /></td>
                <td><%# Eval("filename") %></td><td><%# Eval("username") %></td><td><%# Eval("createdate") %></td>
            </tr></ItemTemplate>
            <EmptyDataTemplate>没有文件</EmptyDataTemplate>
        </asp:ListView>
        <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
            <Fields><asp:NumericPagerField /></Fields>
        </asp:DataPager>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
            SelectCommand="select id, filename, username, createdate from portal_pagedoc where treeid=@treeid and isdelete=0 order by id desc"
            FilterExpression="filename like '%{0}%'">
            <SelectParameters>
                <asp:QueryStringParameter Name="treeid" QueryStringField="treeid" Type="Int32" DefaultValue="0" />
            </SelectParameters>
            <FilterParameters>
                <asp:ControlParameter Name="filename" ControlID="txt_filename" PropertyName="Text" ConvertEmptyStringToNull="false" />
            </FilterParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
