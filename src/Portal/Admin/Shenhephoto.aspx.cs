/*
 * Photo review page. Both buttons collect the item id shown in Label1 of each row whose CheckBox1
 * is ticked, and build a comma list from them. One button sets ispass=1 for those rows in
 * portal_photoes; the other deletes them. Each then rebinds GridView1. Approval then calls
 * PhotoHelper.RefreshPhotoList, and deletion removes the "portal_photoes_unpass" cache entry.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using System.Data;
namespace Portal.Admin
{
    public partial class Shenhephoto : AdminPoweruserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        public void Bind()
        { 
        
            string sql =" select * from portal_photoes order by groupid asc  where ispass=0  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            GridView1.DataSource = ds;
            GridView1.DataBind();

        }

        protected void Button1_Click(object sender, EventArgs e)
        {

            string IDS="";
             // Rows are read from the grid as last bound, so only the visible rows can be
             // selected.
             for (int i = 0; i < GridView1.Rows.Count; i++)
            {
               

                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {

                    string itemId = ((Label)(GridView1.Rows[i].FindControl("Label1"))).Text;
                    // Each id gets a trailing comma; rows 4 and 9 yield "4,9,", and the trim below
                    // gives "4,9".
                    IDS += itemId + ",";
                }

            }
             if (IDS.StartsWith(","))
             {
                 IDS = IDS.Substring(1, IDS.Length - 1);

             }
             if (IDS.EndsWith(","))
             {
                 IDS = IDS.Substring(0, IDS.Length - 1);

             }
             // When no row is ticked, no query runs.
             if (IDS == "")
                 return;
            string sql = " update portal_photoes set ispass=1 where itemid in("+ IDS +")";

            DBHelper.Instance.ExeNonquery(sql);
            // DataBind without a new DataSource reruns the grid's configured binding.
            GridView1.DataBind();

            //刷新缓存
            PhotoHelper.RefreshPhotoList();

        }

        protected void Button2_Click(object sender, EventArgs e)
        {






            string IDS = "";
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {


                // Same selection scan as for approval; the ids go into a delete instead.
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {

                    string itemId = ((Label)(GridView1.Rows[i].FindControl("Label1"))).Text;
                    IDS += itemId + ",";
                }

            }
            if (IDS.StartsWith(","))
            {
                IDS = IDS.Substring(1, IDS.Length - 1);

            }
            if (IDS.EndsWith(","))
            {
                IDS = IDS.Substring(0, IDS.Length - 1);

            }
            // With nothing selected, the method returns before touching the table.
            if (IDS == "")
                return;



            string sql = " delete from portal_photoes   where itemid in(" + IDS + ")";

            DBHelper.Instance.ExeNonquery(sql);
            GridView1.DataBind();

            //刷新缓存
            Cache.Remove("portal_photoes_unpass");

        }
    }
}
