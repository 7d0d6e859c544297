/*
 * Picks the theme and the master page before the page is built. A theme in the query string sets
 * both Page.Theme and a master file named ~/portal/template_<theme>.master. Otherwise the master
 * file is derived from the page's existing theme.
 */
using System;
using System.Web;
using System.Web.UI;

public class Basepage : System.Web.UI.Page
{
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request.QueryString["theme"]))
        {
            Page.Theme = Request.QueryString["theme"];
            MasterPageFile = "~/portal/template_" + Request.QueryString["theme"] + ".master";
        }//有QueryString传值，优先采用外部因素参与构建
        else //默认
        {
            if (Page.Theme == null)
            {
                MasterPageFile = Page.Theme;
            }
            else
            {
                MasterPageFile = "~/portal/template_" + Page.Theme + ".master";
            }
        }
    }
}
