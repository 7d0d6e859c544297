/*
 * Admin home page that shows the assembly version with a product label and the site's physical
 * root path. Two buttons switch the site theme between "default" and "blue". Each reads the
 * current theme from the pages section of the root web.config. If the theme differs, it rewrites
 * the theme attribute in web.config as XML and sends the user to the site's default page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Portal.BLL;
using System.Web.Configuration;


namespace Portal.Admin
{
    public class Default : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lt_copyright;
        protected System.Web.UI.WebControls.Label lb_path;
        protected System.Web.UI.WebControls.Button btnred;
        protected System.Web.UI.WebControls.Button btnblue;

        protected void Page_Load(object sender, EventArgs e)
        {
           
            // The version comes from the running assembly's metadata, so it changes only with a
            // new build.
            lt_copyright.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()
                + " 免费版 试用截止日期2016-1-1";
            lb_path.Text = Request.MapPath("~/");
        }

        protected void btnred_Click(object sender, EventArgs e)
        {
            
               System.Configuration.Configuration rootWebConfig = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~/");
            string theme = ((System.Web.Configuration.PagesSection)rootWebConfig.GetSectionGroup("system.web").Sections["pages"]).Theme;
            // The comparison ignores case. When the theme already matches, only a message is shown
            // and web.config is not touched.
            if (theme.ToLower() == "default")
            {
                Helper.Result(this, "当前已经是粉红色模板，无需修改");
            }
            else
            {

                SetTheme("default");
                Helper.Result(this, "操作成功", "../default.aspx");
            }
        }

        protected void btnblue_Click(object sender, EventArgs e)
        {

            System.Configuration.Configuration rootWebConfig = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~/");
            string theme = ((System.Web.Configuration.PagesSection)rootWebConfig.GetSectionGroup("system.web").Sections["pages"]).Theme;

            // Same check as the red button, against "blue".
            if (theme.ToLower() == "blue")
            {
                Helper.Result(this, "当前已经是淡蓝色模板，无需修改");
            }
            else
            {

                SetTheme("blue");
                Helper.Result(this, "操作成功", "../default.aspx");

            }
        }

        /// <summary>
        /// 修改web.config的模板（配置文件改动后程序重启）
        /// </summary>
        private void SetTheme(string theme)
        {
            // Edits the file as plain XML instead of through the Configuration object used to read
            // it. The configuration/system.web/pages element must exist, or the cast gives null
            // and SetAttribute throws.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(Server.MapPath("~/web.config"));
            ((System.Xml.XmlElement)doc.SelectSingleNode("configuration/system.web/pages")).SetAttribute("theme", theme);
            doc.Save(Server.MapPath("~/web.config"));
        }
    }
}
