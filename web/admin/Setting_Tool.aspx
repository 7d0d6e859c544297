<%@ Page Language="C#" AutoEventWireup="true" Inherits="Helpdesk.Admin.Setting_Tool" MasterPageFile="~/admin/S.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>系统设置</h3>
    <div>网站标题 <asp:TextBox ID="txt_sitetitle" runat="server" /> <asp:Button ID="btn_save_ext" runat="server" Text="保存" OnClick="btn_save_ext_Click" /></div>
    <div>允许上传的扩展名 <asp:TextBox ID="txt_attach" runat="server" /> <asp:Button ID="btnSaveAttach" runat="server" Text="保存" OnClick="btnSaveAttach_Click" /></div>
    <div>
        <asp:Button ID="btn_clear" runat="server" Text="清除临时文件" OnClick="btn_clear_ext_Click" />
        <asp:Button ID="btn_del" runat="server" Text="清空数据" OnClick="btn_del_ext_Click" />
        <asp:Button ID="btn_back" runat="server" Text="备份数据库" OnClick="btn_back_ext_Click" />
        <asp:Button ID="btn_install" runat="server" Text="重新安装" OnClick="btn_install_ext_Click" />
    </div>
</asp:Content>
