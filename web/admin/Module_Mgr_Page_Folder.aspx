<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Module_Mgr_Page_Folder" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>文档目录</h3>
    <a href="Module_Mgr_Page_Folder.aspx">根目录</a><asp:Label ID="lbl_currentpath" runat="server" />
    <asp:Panel ID="pnl_action" runat="server">
        <a href='Doc_Files.aspx?treeid=<%= treeid %>&foldername=<%= HttpUtility.UrlEncode(foldername) %>'>文件列表</a>
        <a href='Doc_Delete.aspx?treeid=<%= treeid %>&foldername=<%= HttpUtility.UrlEncode(foldername) %>'>删除目录</a>
    </asp:Panel>
    <asp:DataList ID="dl_topcategory" runat="server" RepeatColumns="4">
        <ItemTemplate>
            <a href='Module_Mgr_Page_Folder.aspx?treeid=<%# Eval("treeid") %>&tabid=<%# Eval("tabid") %>&foldername=<%# HttpUtility.UrlEncode(Eval("foldername").ToString()) %>'><%# HttpUtility.HtmlEncode(Eval("foldername").ToString()) %></a>
            (<%# Eval("tabname") %>)
            <a href='Doc_Files.aspx?treeid=<%# Eval("treeid") %>&foldername=<%# HttpUtility.UrlEncode(Eval("foldername").ToString()) %>'>文件</a>
        </ItemTemplate>
    </asp:DataList>
</asp:Content>
