<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.appform_all_list" Title="全部申请" %>
<%@ Register Src="~/UserControls/Menu.ascx" TagPrefix="uc" TagName="Menu" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:Menu ID="Menu1" runat="server" />
<p>申请人 <asp:TextBox ID="txt_username" runat="server" /> 单号 <asp:TextBox ID="txt_orderno" runat="server" /> 表单 <asp:TextBox ID="txt_title" runat="server" />
<asp:Button ID="btn_search" runat="server" Text="查询" OnClick="Button3_Click" /></p>
<input type="hidden" name="hf_ids" value="" />
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnRowDataBound="GridView1_RowDataBound" EmptyDataText="没有记录">
    <Columns>
        <asp:TemplateField><ItemTemplate><input type="checkbox" name="hf_ids" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField HeaderText="单号" DataField="orderno" />
        <asp:HyperLinkField HeaderText="表单" DataTextField="title" DataNavigateUrlFields="id,treeid" DataNavigateUrlFormatString="appformdetail.aspx?id={0}&treeid={1}" Target="_blank" />
        <asp:BoundField HeaderText="申请人" DataField="username" />
        <asp:BoundField HeaderText="日期" DataField="createdate" />
        <asp:TemplateField HeaderText="进度"><ItemTemplate><asp:Label ID="lbl_process" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="结果"><ItemTemplate><asp:Label ID="lbl_auditstatus" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="资料"><ItemTemplate><%# Eval("isfull").ToString() == "1" ? "完整" : "不完整" %></ItemTemplate></asp:TemplateField>
        <asp:HyperLinkField Text="记录" DataNavigateUrlFields="id" DataNavigateUrlFormatString="appform_auditlogs.aspx?id={0}" Target="_blank" />
    </Columns>
</asp:GridView>
<asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_Click" OnClientClick="return confirm('确定删除?');" />
<asp:Button ID="btn_isfull" runat="server" Text="标记完整" OnClick="btn_isfull_Click" />
<asp:Button ID="btn_isnotfull" runat="server" Text="标记不完整" OnClick="btn_isnotfull_Click" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
    SelectCommand="select l.id, l.treeid, l.orderno, l.username, l.createdate, l.process, l.auditstatus, l.isfull, a.title from survery_lists l inner join survery_defineactive a on l.activeid=a.id where l.isdelete=0 and l.username like '%' + @username + '%' and l.orderno like '%' + @orderno + '%' and a.title like '%' + @title + '%' order by l.id desc">
    <SelectParameters>
        <asp:ControlParameter Name="username" ControlID="txt_username" PropertyName="Text" ConvertEmptyStringToNull="false" />
        <asp:ControlParameter Name="orderno" ControlID="txt_orderno" PropertyName="Text" ConvertEmptyStringToNull="false" />
        <asp:ControlParameter Name="title" ControlID="txt_title" PropertyName="Text" ConvertEmptyStringToNull="false" />
    </SelectParameters>
</asp:SqlDataSource>
</asp:Content>
