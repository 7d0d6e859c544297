namespace Portal.Admin
{
    public partial class Tabs
    {
        protected global::System.Web.UI.WebControls.LinkButton btn_restart;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.ObjectDataSource TabDataSource;
    }
}
