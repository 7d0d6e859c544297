/*
 * Renders an RSS feed for a module: Page_Load reads the module's settings row into the fields,
 * then gets the feed items from the ASP.NET cache or loads the feed. Loaded items are limited to
 * the chosen number and cached for cachetime minutes, then bound to dl_rss. Without a module id or
 * a settings row nothing is bound.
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
using Zalvatro.Rss;
using System.Collections;

namespace Zalvatro.Web.Modules
{
    public partial class RssModule :global::Portal.BLL.ModuleControl
    {
        

   /// <summary>
   /// Defaults hold until Page_Load copies the settings row over them; flags count only when the
   /// stored text is exactly "1".
   /// </summary>
   public bool isshowintro=false  ;
   public bool isshowdate=false;

   public bool useproxy=false ;
   public string  proxyusername="" ;
   public string proxypassword="";


   public string rssurl = "";
   public string number = "10";
   public string cachetime= "5";
   public string ip="127.0.0.1";
   public string port="80"; 
        protected void Page_Load(object sender, EventArgs e)
        {
            
            if (ModuleId != 0)
            {
                ltcss.Text = "<style  type=\"text/css\">" + Css + "</style>";
                DataView dv = global::Portal.BLL.RssHelper.GetRssByModuleId(ModuleId, -1).Tables[0].DefaultView;
                if (dv.Count > 0)
                {
                    DataRowView drv = dv[0];
                    rssurl = drv["rssurl"].ToString();
                    cachetime=drv["cachetime"].ToString();
                    number=drv["number"].ToString();
                    proxyusername=drv["proxyusername"].ToString();
                    proxypassword=drv["proxypassword"].ToString();
                    ip=drv["ip"].ToString();
                    port=drv["port"].ToString();
                    isshowdate = ((drv["showdate"].ToString() == "1") ? true : false);
                    isshowintro = ((drv["showintro"].ToString() == "1") ? true : false);

                    useproxy = ((drv["isuseproxy"].ToString() == "1") ? true : false);
                    // The key holds only the URL, so modules sharing a feed share one cached item
                    // list, whatever their number setting.
                    IEnumerable items = Helper.GetCache("portal_rss_" + rssurl) as IEnumerable;
                    if (items == null)
                    {

                        RssDocument rss = new RssDocument();

                        try
                        {
                            // On failure the exception text is written into the response and the
                            // method ends; nothing is cached, so the next request tries again.
                            rss = RssDocument.Load(new Uri(rssurl));
                        }
                        catch (Exception ex)
                        {
                            Response.Write(ex.ToString());
                            return;
                        }
                        // A non-numeric number or cachetime setting throws here or in the expiry
                        // below.
                        items = rss.SelectItems(int.Parse(number));
                        // Absolute expiry: with cachetime "5", items stay cached five minutes
                        // after insertion however often they are read.
                        System.Web.HttpContext.Current.Cache.Insert("portal_rss_" + rssurl,
                            items, null,
                          DateTime.Now.AddMinutes(double.Parse(cachetime)),
                          System.Web.Caching.Cache.NoSlidingExpiration);
                        
                        
                    }
                    
                    dl_rss.DataSource = items;
                    dl_rss.DataBind();
                }
            }
        }
    }
}
