/*
 * Edits one of two stored code texts on a survey row. t=s in the query string selects the
 * serverfun column, and anything else selects clientfun. The choice is recomputed on every
 * request, so the save handler writes to the same column that was loaded.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Portal.Survery
{
    public partial class InitForm : System.Web.UI.Page
    {
        /// <summary>
        /// The field initializer resets this to false on each request, before Page_Load decides.
        /// </summary>
        bool isserver = false;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Request.QueryString["t"] == "s")
            {
                isserver = true;
            }
            // The text is loaded on first request only, so edits typed into the box survive the
            // postback that saves them.
            if (!Page.IsPostBack)
            {
                string sql = "";
                if (isserver)
                {
                    sql = " select  serverfun  from survery_defineactive where id=" + int.Parse(Request.QueryString["activeid"]);
                }
                else
                {

                    sql = " select clientfun from survery_defineactive where id=" + int.Parse(Request.QueryString["activeid"]);
                }

                var code = DBHelper.Instance.ExeScalar(sql);




                txt_clientsfun.Text = code.ToString();


            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string sql = "";
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@c", txt_clientsfun.Text), new SqlParameter("@id", Request.QueryString["activeid"]) };
            if (isserver)
            {
                sql = " update  survery_defineactive set serverfun=@c  where id=@id";
            }
            else
            {
                sql = " update  survery_defineactive set clientfun=@c  where id=@id";

            }

            // ExeScalar runs the update; its return value is not used.
            DBHelper.Instance.ExeScalar(sql, ps);


        }
    }
}
