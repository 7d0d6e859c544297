/*
 * Renders a framed page module. When a module id is set, it emits the module's CSS inside a style
 * tag and copies the first row from FrameHelper onto the ifr element: src always, and width and
 * height only when they are set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using Portal.Code;
namespace Zalvatro.Web.Modules
{
    /// <summary>
    /// 框架模块
    /// </summary>
    public class FrameModule : ModuleControl
    {
        protected Literal ltcss;
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle Title1;
        protected HtmlGenericControl ifr;
        
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A module id of 0 leaves the CSS and the element exactly as the markup gives them.
            if(ModuleId != 0){

                ltcss.Text = "<style  type=\"text/css\">" + Css + "</style>";
    
                     DataView dv = FrameHelper.GetFrameByModuleId(ModuleId, -1).Tables[0].DefaultView;
     
     
                // Only the first row is used, and with no rows the element keeps its markup
                // attributes.
                if (dv.Count > 0)
                {

                    var dataRowView = dv[0];
                    var url = dataRowView["framesrc"].ToString();
                    var width = dataRowView["frmwidth"].ToString();
                    var height = dataRowView["frmheight"].ToString();
                    ifr.Attributes["src"] = url;


                    // A value of "0" or empty means not set, so the markup attribute stays. For
                    // example, frmwidth 0 with frmheight 400 sets only the height.
                    if (width != "0" && width !="")
                    {

                        ifr.Attributes["width"] = width;
                    }
                    if (height != "0" && height != "")
                    {
                        ifr.Attributes["height"] = height;
                    }

                } 
                }
        }

    }
}
