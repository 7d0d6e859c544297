namespace Portal.Admin
{
    public partial class Moduledefinitions
    {
        protected global::System.Web.UI.WebControls.ObjectDataSource ModuleDefinitionDataSource;
        protected global::System.Web.UI.WebControls.DetailsView DetailsView1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
