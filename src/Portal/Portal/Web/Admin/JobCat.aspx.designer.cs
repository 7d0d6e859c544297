namespace Portal.Admin
{
    public partial class JobCat
    {
        protected global::System.Web.UI.WebControls.TextBox catname;
        protected global::System.Web.UI.WebControls.TextBox txt_orderid;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
