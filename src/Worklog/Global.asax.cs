/*
 * Wires application events for the worklog site. At start it hands the route table to
 * UrlHelper.InitUrl. When a session begins, it marks the session once and, if Helper.IsUseAd is
 * set, calls UsersHelper.LoginAd with the current user's identity name. The remaining handlers are
 * empty.
 */
using System;
using System.Web;
using System.Web.Routing;


namespace Worklog
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            RegisterRoutes(RouteTable.Routes);
        }
        /// <summary>
        ///  路由配置
        /// </summary>
        /// <param name="routeCollection"></param>
        public static void RegisterRoutes(RouteCollection routeCollection)
        {
            UrlHelper.InitUrl(routeCollection);
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            //每当有新的访问都记录
            if (Session["islogin"] == null)
            {

                // The marker is set before the AD call, so any later check in the same session
                // finds it non-null.
                Session["islogin"] = 1;
                if (Helper.IsUseAd)
                {
                    //加载ad策略
                    UsersHelper.LoginAd(HttpContext.Current.User.Identity.Name);
                }
            }

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {


        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {


        }

        protected void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
