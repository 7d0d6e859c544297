<%@ Page Language="C#" AutoEventWireup="true" Inherits="Survery.admin.step2" MasterPageFile="~/admin/Master/Step.Master" Title="添加问题" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
<script type="text/javascript">function openPop(u, t) { window.open(u, '', 'width=600,height=400'); }</script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table>
<tr><td>问题</td><td><asp:TextBox ID="subjectTextBox" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="subjectTextBox" ErrorMessage="*" ValidationGroup="add" /></td></tr>
<tr><td>类型</td><td><asp:RadioButtonList ID="itemtype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
    <asp:ListItem Value="TextBox">单行文本</asp:ListItem><asp:ListItem Value="MultiTextBox">多行文本</asp:ListItem>
    <asp:ListItem Value="Date">日期</asp:ListItem><asp:ListItem Value="Label">说明文字</asp:ListItem>
    <asp:ListItem Value="DropDownList">下拉框</asp:ListItem><asp:ListItem Value="RadioButtonList">单选</asp:ListItem>
    <asp:ListItem Value="CheckBoxList">多选</asp:ListItem><asp:ListItem Value="FileUpload">附件</asp:ListItem>
    <asp:ListItem Value="GroupOption">组合选项</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>分值</td><td><asp:DropDownList ID="coin" runat="server"><asp:ListItem>3</asp:ListItem><asp:ListItem Selected="True">5</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>10</asp:ListItem></asp:DropDownList>
    低 <asp:TextBox ID="bad" runat="server" Columns="6" /> 中 <asp:TextBox ID="mid" runat="server" Columns="6" /> 高 <asp:TextBox ID="good" runat="server" Columns="6" /></td></tr>
<tr><td>列数</td><td><asp:TextBox ID="txt_col" runat="server" Text="1" Columns="3" />
    <asp:CheckBox ID="cb_mustfilled" runat="server" Text="必填" /> <asp:CheckBox ID="cb_issinglerow" runat="server" Text="单独一行" Checked="true" /></td></tr>
</table>
<asp:Button ID="InsertButton" runat="server" Text="添加" OnClick="InsertButton_Click" ValidationGroup="add" />
<asp:Button ID="InsertCancelButton" runat="server" Text="取消" OnClick="InsertCancelButton_Click" CausesValidation="false" />
<asp:Literal ID="lt_preview" runat="server" />
<a href="InitForm.aspx?activeid=<%= Server.UrlEncode(Request.QueryString["activeid"]) %>">客户端代码</a>
<a href="InitForm.aspx?t=s&amp;activeid=<%= Server.UrlEncode(Request.QueryString["activeid"]) %>">服务端代码</a>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="autoid" AutoGenerateColumns="false"
    OnRowDataBound="GridView1_RowDataBound" OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
    <Columns>
        <asp:TemplateField HeaderText="序号">
            <ItemTemplate><asp:Label ID="id" runat="server" Text='<%# Eval("id") %>' /><asp:Label ID="types" runat="server" Text='<%# Eval("types") %>' Visible="false" /><asp:Label ID="activeid" runat="server" Text='<%# Eval("activeid") %>' Visible="false" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="问题">
            <ItemTemplate><%# Eval("subject") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txt_subject" runat="server" Text='<%# Bind("subject") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="类型">
            <ItemTemplate><asp:Label ID="lbl_types" runat="server" Text='<%# Eval("typesname") %>' /><asp:Label ID="popup" runat="server" /></ItemTemplate>
            <EditItemTemplate><asp:DropDownList ID="itemtype" runat="server" SelectedValue='<%# Bind("types") %>'>
                <asp:ListItem Value="TextBox">单行文本</asp:ListItem><asp:ListItem Value="MultiTextBox">多行文本</asp:ListItem>
                <asp:ListItem Value="Date">日期</asp:ListItem><asp:ListItem Value="Label">说明文字</asp:ListItem>
                <asp:ListItem Value="DropDownList">下拉框</asp:ListItem><asp:ListItem Value="RadioButtonList">单选</asp:ListItem>
                <asp:ListItem Value="CheckBoxList">多选</asp:ListItem><asp:ListItem Value="FileUpload">附件</asp:ListItem>
                <asp:ListItem Value="GroupOption">组合选项</asp:ListItem></asp:DropDownList>
                <asp:Label ID="lbl_types" runat="server" Visible="false" /><asp:Label ID="popup" runat="server" Visible="false" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="列数/必填/单独一行">
            <ItemTemplate><%# Eval("col") %> / <%# Eval("mustfilled").ToString() == "1" ? "是" : "否" %> / <%# Eval("issinglerow").ToString() == "1" ? "是" : "否" %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txt_col" runat="server" Text='<%# Bind("col") %>' Columns="3" /><asp:CheckBox ID="cb2_mustfilled" runat="server" Text="必填" /><asp:CheckBox ID="cb2_issinglerow" runat="server" Text="单独一行" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" DeleteText="删除" UpdateText="更新" CancelText="取消" />
    </Columns>
</asp:GridView>
<asp:Panel ID="pnl_next" runat="server"><a href="step3.aspx?activeid=<%= Server.UrlEncode(Request.QueryString["activeid"]) %>">下一步</a></asp:Panel>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>" OnUpdating="SqlDataSource1_Updating"
    SelectCommand="select * from survery_subjects where activeid=@activeid order by id"
    UpdateCommand="update survery_subjects set subject=@subject, types=@types, typesname=@typesname, col=@col, mustfilled=@mustfilled, issinglerow=@issinglerow where autoid=@autoid"
    DeleteCommand="delete from survery_subjects where autoid=@autoid">
    <SelectParameters><asp:QueryStringParameter Name="activeid" QueryStringField="activeid" Type="Int32" /></SelectParameters>
    <UpdateParameters><asp:Parameter Name="typesname" /><asp:Parameter Name="mustfilled" /><asp:Parameter Name="issinglerow" /></UpdateParameters>
</asp:SqlDataSource>
</asp:Content>
