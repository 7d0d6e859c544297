namespace Portal.Admin
{
    public partial class PhotoCategory
    {
        protected global::System.Web.UI.WebControls.TextBox catname;
        protected global::System.Web.UI.WebControls.TextBox orderid;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.ObjectDataSource ObjectDataSource1;
    }
}
