/*
 * Edits the bad, mid and good values and the coin choice of one survey question, chosen by autoid.
 * First load fills the form from survery_subjects, and the button writes the four values back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Portal.Survery
{
    public partial class CoinAndText : System.Web.UI.Page
    {
       


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A non-numeric autoid throws at int.Parse before any query runs.
                string sql = @" SELECT  [bad]
      ,[mid]
      ,[good]
      ,[coin] 
  FROM  [survery_subjects] where autoid=" + int.Parse(Request.QueryString["autoid"]);
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                // If no row matches, the indexer throws and the catch leaves the form empty.
                try
                {
                    this.bad.Text = ds.Tables[0].Rows[0]["bad"].ToString();
                    this.mid.Text = ds.Tables[0].Rows[0]["mid"].ToString();
                    this.good.Text = ds.Tables[0].Rows[0]["good"].ToString();
                    // Setting Text on the dropdown selects the item with that value.
                    this.coin.Text = ds.Tables[0].Rows[0]["coin"].ToString();
                }
                catch
                { 
                
                }
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            string sql = " update survery_subjects set bad=@bad, [mid]=@mid , good=@good , coin=@coin where autoid=@autoid";
            // Single quotes are stripped from the three text values, e.g. "don't" becomes "dont";
            // coin is stored unchanged.
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@bad", bad.Text.Replace("'", "")),
                new SqlParameter("@mid", mid.Text.Replace("'", "")),
                new SqlParameter("@good", good.Text.Replace("'", "")),
                new SqlParameter("@coin", coin.Text),
                new SqlParameter("@autoid", Request.QueryString["autoid"]) };
            DBHelper.Instance.ExeNonquery(sql, ps);
        }
    }
}
