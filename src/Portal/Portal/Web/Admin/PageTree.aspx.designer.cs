namespace Portal.Admin
{
    public partial class PageTree
    {
        protected global::System.Web.UI.WebControls.TreeView TreeView1;
    }
}
