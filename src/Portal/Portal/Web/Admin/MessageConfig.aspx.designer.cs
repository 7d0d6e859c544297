namespace Portal.Admin
{
    public partial class MessageConfig
    {
        protected global::System.Web.UI.WebControls.TextBox catname;
        protected global::System.Web.UI.WebControls.TextBox txt_orderid;
        protected global::System.Web.UI.WebControls.TextBox txt_sendto;
        protected global::System.Web.UI.WebControls.CheckBox cb_needaudit;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource ds_msg;
    }
}
