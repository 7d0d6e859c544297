<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Default" MasterPageFile="~/admin/S.master" Title="后台首页" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>版本：<asp:Label ID="lt_copyright" runat="server"></asp:Label></p>
    <p>路径：<asp:Label ID="lb_path" runat="server"></asp:Label></p>
    <p>模板：<asp:Button ID="btnred" runat="server" Text="粉红色" OnClick="btnred_Click" />
        <asp:Button ID="btnblue" runat="server" Text="淡蓝色" OnClick="btnblue_Click" /></p>
    <p><a href="Tabs.aspx">页面管理</a> | <a href="Moduledefinitions.aspx">模块类型</a> | <a href="../default.aspx">前台</a></p>
    <p><a href="Module_Mgr_News.aspx">新闻</a> | <a href="Module_Mgr_Announce.aspx">公告</a> | <a href="Module_Mgr_Photo.aspx">图片</a> |
        <a href="Shenhephoto.aspx">图片审核</a> | <a href="Module_Mgr_Page_Folder.aspx">文档</a> | <a href="recycle.aspx">回收站</a> | <a href="../DeleteSampleData.aspx">删除示例数据</a> |
        <a href="MessageConfig.aspx">留言类别</a> | <a href="EditForums_ManageMenuBig.aspx">论坛</a> | <a href="surverylist.aspx">表单</a> |
        <a href="../portal/appform_all_list.aspx">申请单</a></p>
    <p><a href="Users_Lists.aspx">用户</a> | <a href="Users_Role.aspx">角色</a> | <a href="Users_Dept.aspx">部门</a> |
        <a href="Users_Query.aspx">查询</a> | <a href="Dept_User.aspx">通讯录</a> | <a href="Users_Import_Data.aspx?types=users">导入</a> |
        <a href="Setting_Tool.aspx">系统设置</a> | <a href="Config_Email.aspx">邮件设置</a></p>
</asp:Content>
