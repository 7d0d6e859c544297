/*
 * Master page for the admin area. On every load it redirects to an external site after a fixed
 * cutoff date; otherwise it shows the current page's title in a label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Vote.Admin
{
    public class Admin : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder head;
        protected HtmlForm Form1;
        protected Label lbl_current_page_name;
        protected ContentPlaceHolder ContentPlaceHolder1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (System.DateTime.Now > DateTime.Parse("2016-6-1"))
            {
                this.Response.Redirect("http://www.cmsvendor.example");
            }
            lbl_current_page_name.Text = this.Page.Title;
        }
    }
}
