/*
 * Builds a portal page from the modules assigned to a tab. The tab id comes from the "tabid"
 * request value, then route data, then TabHelper's default. Each module row loads a user control,
 * initialises it with its module id and adds it, wrapped in a div, to the container inside pnl
 * named by the control's PanelName. A failing module writes an error message and the loop
 * continues. A page tree control is appended to pnl last.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.Common;
using Portal.UserControls;
using Portal.BLL;

namespace Portal.Portal
{


    public partial class Default : Basepage
    {

        public int tabId = 0;
        protected void Page_Load(object sender, System.EventArgs e)
        {

            
          

            // int.Parse throws on a non-numeric tabid; it does not fall back to the route value or
            // the default tab.
            if (Request.Params["tabid"] != null)
            {
                tabId = int.Parse(Request.Params["tabid"]);
            }
            else
            {
                if (RouteData.Values["tabid"] != null)
                {
                    tabId = int.Parse(RouteData.Values["tabid"].ToString());
                }
                else
                {
                    tabId = TabHelper.GetDefaultTab();
                }
            }

         

            System.Data.DataView dv = TabHelper.GetModulesByTabId(tabId);
            if (dv.Count > 0)
            {
                foreach (System.Data.DataRowView i in dv)
                {
                     

                    try
                    {
                        string moduleid = (i["moduleid"]).ToString();
                        string fileName = (i["sourcefile"]).ToString();
                        string panelname = (i["panelname"]).ToString();
                        //加载用户控件
                        string path = "";

                        // With theme "blue" and file "news.ascx", ~/modules/blue/news.ascx is used
                        // if that file exists, otherwise ~/modules/default/news.ascx.
                        path = "~/modules/" + this.Page.Theme + "/" + fileName;  //先加载主题文件，否则加载默认文件
                        if (!System.IO.File.Exists(Server.MapPath(path)))
                        {
                            path = "~/modules/default/" + fileName;
                        }

                        // If the loaded control is not a ModuleControl, the cast gives null and
                        // InitModule throws, which the catch below reports.
                        ModuleControl module = this.Page.LoadControl(path)
                                               as ModuleControl;
                        module.InitModule(moduleid);
                        // The container is found by the control's PanelName after InitModule, not
                        // by the panelname column read above. If none matches, control is null and
                        // Add throws into the catch.
                        Control control = pnl.FindControl(module.PanelName);
                        control.Controls.Add(new LiteralControl("<div class=\"block\">"));
                        control.Controls.Add(module);
                        control.Controls.Add(new LiteralControl("</div>"));
                    }
                    catch (Exception c)
                    {
                        // The catch keeps one failing module from stopping the modules that follow
                        // it.
                        this.Response.Write("模块发生错误" + c.Message);
                    }
                }
            }
            pnl.Controls.Add(LoadControl("~/modules/default/PageTreeHost.ascx"));
        }

 
    }
}
