<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal.Portal.Msg_Mgr" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="lbl_pagetitle" runat="server" /></h3>
    <div>
        <asp:Repeater ID="rpt_msg_nav" runat="server">
            <ItemTemplate><a href='default.aspx?tabid=<%# _tabid %>&msgcatid=<%# Eval("id") %>'><%# Eval("catname") %></a> </ItemTemplate>
        </asp:Repeater>
    </div>
    <asp:CheckBox ID="cb_needreply" runat="server" Text="未回复" AutoPostBack="true" />
    <asp:CheckBox ID="cb_needaudit" runat="server" Text="未审核" AutoPostBack="true" />
    <asp:ListView ID="lv_audit" runat="server" DataSourceID="SqlDataSource1">
        <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
        <ItemTemplate>
            <tr><td><input type="checkbox" name="hf_ids" value='<%# Eval("itemid") %>' /></td>
                <td><a href='msg_detail.aspx?tabid=<%# _tabid %>&itemid=<%# Eval("itemid") %>&msgcatid=<%# Eval("catid") %>'><%# Eval("title") %></a> <%# getstatus(Eval("needaudit"), Eval("ispass")) %></td>
                <td><%# Eval("username") %></td><td><%# Eval("adddate") %></td><td><%# Eval("reply") %></td></tr>
        </ItemTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_audit" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    <asp:Button ID="btnPass" runat="server" Text="审核通过" OnClick="btnPass_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionstring %>"
        SelectCommand="select m.itemid, m.catid, m.title, m.username, m.adddate, m.reply, m.ispass, c.needaudit from portal_messages m inner join portal_messagecat c on m.catid=c.id where m.pid=0 and m.isdeleted=0 and (@needreply=0 or m.reply=0) and (@needaudit=0 or (c.needaudit=1 and m.ispass=0)) order by m.itemid desc">
        <SelectParameters>
            <asp:ControlParameter Name="needreply" ControlID="cb_needreply" PropertyName="Checked" Type="Int32" />
            <asp:ControlParameter Name="needaudit" ControlID="cb_needaudit" PropertyName="Checked" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
