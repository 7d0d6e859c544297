/*
 * Sends the browser to searchresult.aspx with the text box contents appended as typed as the key
 * query value.
 */
namespace Portal.Portal
{
    using System;
    using System.Web.UI.WebControls;

    public class search : Basepage
    {
        protected TextBox TextBox1;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            base.Response.Redirect("searchresult.aspx?key=" + this.TextBox1.Text);
        }
    }
}
