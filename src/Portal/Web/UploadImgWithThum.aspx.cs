/*
 * Runs the first step of an image upload: it accepts a jpg or png file, saves it through
 * AppHelper.SavePicture, and redirects to the second page. The saved path, category, group, item
 * id, top flag, title and description are passed to the later pages through session state. groupid
 * and catid come from the query string and are copied into text boxes on every load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;

namespace Portal
{
    public partial class UploadImgWithThum : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            this.groupid.Text = Request.QueryString["groupid"];
            this.catid.Text = Request.QueryString["catid"];
            // The panel is hidden only when istop is exactly "1"; any other value, including a
            // missing one, shows it.
            pnl.Visible = Request.QueryString["istop"] == "1" ? false : true;

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (f.HasFile)
            {
                string ext = Path.GetExtension(f.PostedFile.FileName);
                // The check ignores case, so ".JPG" passes; a name with no extension gives an
                // empty string and is rejected.
                if (ext.ToLower() != ".jpg" && ext.ToLower() != ".png")
                {

                    Helper.Result(this, "仅支持jpg或者png格式");
                    
                    return;
                }
                // The returned path is the image that the next page crops and that the last page
                // stores as the picture path.
                var filepath = AppHelper.SavePicture(this.f, 1000, 800);


                Session["orginFile"] = filepath;
                Session["catid"] = catid.Text;
                Session["groupid"] = groupid.Text;
                Session["id"] = (Request.QueryString["id"]);
                // Stored as "1" or "0" so later pages can compare it against "1".
                Session["istop"] = (Request.QueryString["istop"]=="1")?"1":"0";
                // With no title typed, the file name without a .jpg or .png suffix in either case
                // is used, e.g. "Beach.JPG" becomes "Beach".
                if (string.IsNullOrEmpty(this.txt_title.Text))
                {
                    Session["title"] = Path.GetFileName(f.PostedFile.FileName)
                   .Replace(".JPG", "").Replace(".jpg", "").Replace(".PNG", "").Replace(".png", "");
                }
                else
                {
                    Session["title"] = this.txt_title.Text;
                }
                Session["description"] = this.txt_description.Text;
                Response.Redirect("UploadImgWithThum2.aspx");
            }
        }
    }
}
