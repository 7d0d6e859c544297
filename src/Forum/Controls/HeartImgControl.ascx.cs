/*
 * Fills a radio button list with sixteen face images on first load only, preselecting the first
 * one, and exposes the chosen entry's number, "1" to "16", through GetHeartImg.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Zalvatro.Web.Forums.Controls
{
    public partial class HeartImgControl : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                BindHeartList();
        }
        public string GetHeartImg
        {
            get { return rblHeart.SelectedValue; }
        }
        private void BindHeartList()
        {
            for (int i = 1; i <= 16; i++)
            {
                rblHeart.Items.Add("<img alt=\"心情\" border=\"0\" src=\"images/heart/face" + i.ToString() + ".gif\" /> ");
                // Item i-1 is the one just added, so its value becomes the bare number (e.g. "3"
                // for face3.gif) while the image markup stays as its text.
                rblHeart.Items[i - 1].Value = i.ToString();
            }
            rblHeart.Items[0].Selected = true;
        }
    }
}
