<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Admin.Tabs" MasterPageFile="~/admin/S.master" Title="页面管理" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function setids(order) {
            var a = document.getElementsByName(order ? "ord" : "cb_id"), r = [];
            for (var i = 0; i < a.length; i++) if (order || a[i].checked) r.push(a[i]);
            if (order) r.sort(function (x, y) { return x.value - y.value; });
            document.getElementById("hf_ids").value = r.map(function (x) { return x.getAttribute("data-id") || x.value; }).join(",");
        }
    </script>
    <input type="hidden" id="hf_ids" name="hf_ids" />
    <p><a href="AddEditTab.aspx">添加页面</a> | <a href="default.aspx">后台首页</a></p>
    <asp:GridView ID="GridView1" runat="server" DataSourceID="TabDataSource" DataKeyNames="tabid" AutoGenerateColumns="false">
        <Columns>
            <asp:TemplateField><ItemTemplate><input type="checkbox" name="cb_id" value='<%# Eval("tabid") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="名称"><ItemTemplate><a href='AddEditTab.aspx?tabid=<%# Eval("tabid") %>'><%# Eval("tabname") %></a></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="顺序"><ItemTemplate><input type="text" size="3" name="ord" data-id='<%# Eval("tabid") %>' value='<%# Eval("taborder") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="url" HeaderText="地址" />
            <asp:TemplateField><ItemTemplate><a href='Tablayout.aspx?tabid=<%# Eval("tabid") %>'>布局</a> <a href='../portal/default.aspx?tabid=<%# Eval("tabid") %>'>浏览</a></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:ObjectDataSource ID="TabDataSource" runat="server" TypeName="Portal.BLL.TabHelper" SelectMethod="GetAllTabs"></asp:ObjectDataSource>
    <asp:Button ID="btn_updateorder_click" runat="server" Text="保存顺序" OnClientClick="setids(true)" OnClick="btn_updateorder_click_Click" />
    <asp:Button ID="Delete" runat="server" Text="删除选中" OnClientClick="setids(false);return confirm('确定删除？')" OnClick="Delete_Click" />
    <asp:LinkButton ID="btn_restart" runat="server" OnClick="btn_restart_Click">重启程序</asp:LinkButton>
</asp:Content>
