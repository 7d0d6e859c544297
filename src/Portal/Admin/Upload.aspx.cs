using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls; 
namespace Zennemex.Admin
{
    public partial class Upload : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stores the value returned by AppHelper.SavePicture, called with 1000 and 900, in
        /// Session["orginFile"] and redirects to upload2.aspx; nothing happens when no file is
        /// posted.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {

            if (f.HasFile)
            {

                string img = AppHelper.SavePicture(f,1000,900);

                Session["orginFile"] = img;
                Response.Redirect("upload2.aspx");
            }
        }
    }
}
