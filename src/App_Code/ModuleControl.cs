/*
 * Base user control for portal modules: a page creates the module, calls InitModule with its id,
 * and the first row TabHelper.GetModulesById returns is copied into the fields and properties that
 * derived modules read. Until InitModule runs, or when no row matches, the values keep their
 * defaults: zero width and height, an empty Cssclass, Showhand true and null strings.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Portal.BLL
{
    /// <summary>
    /// 模块基类 对应其他的模块程序

    /// </summary>
    public class ModuleControl : System.Web.UI.UserControl
    {
        #region attribute
        /// <summary>
        /// Backing fields for the properties below; each is filled only by InitModule.
        /// </summary>
        private int moduleId;
        private string moduleDefId;
        private string tabId;
        private string cacheTimeout;
        private string moduleName;
        private string editRoles;
        private string panelName;
        private string moduleOrder;
        private string sourceFile;
        private string css;
        /// <summary>
        /// 模块Id
        /// </summary>
        public int ModuleId
        {
            get { return this.moduleId; }
            set { this.moduleId = value; }
        }
        public string Moduledefid
        {
            get { return this.moduleDefId; }
            set { this.moduleDefId = value; }
        }

        public string TabId
        {
            get { return this.tabId; }
            set { this.tabId = value; }
        }
        public string Cachetimeout
        {
            get { return this.cacheTimeout; }
            set { this.cacheTimeout = value; }
        }

        public string ModuleName
        {
            get { return this.moduleName; }
            set { this.moduleName = value; }
        }


        public string EditRoles
        {
            get { return this.editRoles; }
            set { this.editRoles = value; }
        }

        public string PanelName
        {
            get { return this.panelName; }
            set { this.panelName = value; }
        }

        public string ModuleOrder
        {
            get { return this.moduleOrder; }
            set { this.moduleOrder = value; }
        }



        public string SourceFile
        {
            get { return this.sourceFile; }
            set { this.sourceFile = value; }
        }



        public string Css
        {
            get { return this.css; }
            set { this.css = value; }
        }
        #endregion
        /// <summary>
        /// Layout values from the module row; they stay 0, empty and true until InitModule finds a
        /// row.
        /// </summary>
        public int Width = 0;
        public int Height = 0;
        public string Cssclass = "";
        public bool Showhand = true;
        int _isEditable = 0;

        public ModuleControl() { }

        /// <summary>
        /// 初始化模块属性
        /// </summary>
        /// <param name="mid"></param>
        public void InitModule(string mid)
        {
            // int.Parse throws FormatException for a non-numeric id before any database lookup.
            DataView dv = TabHelper.GetModulesById(int.Parse(mid));

            if (dv.Count > 0)
            {
                DataRowView row = dv[0];
                // Direct casts require integer columns; a NULL width or height throws
                // InvalidCastException instead of defaulting.
                Width = (int)row["width"];
                Height = (int)row["height"];
            Cssclass = row["cssclass"].ToString();
            // Only the text "1" turns Showhand on; "0", "true" or a NULL value all give false.
            Showhand = row["showhand"].ToString() == "1" ? true : false;
                this.ModuleId = int.Parse(mid);
                this.Moduledefid = row["Moduledefid"].ToString(); ;
                this.TabId = row["tabid"].ToString();
                this.Cachetimeout = row["Cachetimeout"].ToString();
                this.ModuleName = row["modulename"].ToString();
                this.EditRoles = row["EditRoles"].ToString(); ;
                this.PanelName = row["panelname"].ToString();
                this.ModuleOrder = row["ModuleOrder"].ToString();
                this.SourceFile = row["SourceFile"].ToString();
                this.Css = row["css"].ToString();
            }
        }
        public bool IsEditable
        {
            get
            {
                // Editability comes from the portal-wide PortalHelper.iseditmode flag, so every
                // module reports the same value whatever its EditRoles hold.
                return PortalHelper.iseditmode;
            }
        }
    }
}
