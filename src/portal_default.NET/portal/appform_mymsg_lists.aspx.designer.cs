namespace Portal.Portal
{
    public partial class appform_mymsg_lists
    {
        protected global::Portal.UserControls.Menu Menu1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
