/*
 * Lists one portal page's vote entries in a paged repeater, limiting rows by the page's audit and
 * public flags. InitData reads those flags from portal_pages, picks one of five filters, fetches a
 * page of rows, builds pager links and binds rpt_list. Binding raises rpt_list_ItemDataBound,
 * which reads needaudit as InitData left it, so the flags must be set before DataBind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Portal.Modules
{
    public partial class Pagevote : System.Web.UI.UserControl
    {
        public bool needaudit =false;
        public bool ispublic = true;
        /// <summary>
        /// InitData reads but never sets this, so it stays false unless it is set before the call.
        /// </summary>
        public bool canviewall = false;
        public int uid = 0;
        public int module = 0;
        public bool cedit = false;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void  InitData(int _moduleid,string treeid ,bool canedit  )
        {
            uid = UserHelper.GetUserId;
            module = _moduleid;
            int _currentpage = 1;
            int _recordCount = 0;
          

            if (Request.QueryString["currentpage"] != null)
            {
                _currentpage = int.Parse(Request.QueryString["currentpage"]);
            }
           
            string sql = "";

            // Round-trips treeid through int: a non-numeric id throws before any SQL is built, and
            // only digits reach the queries.
            treeid = int.Parse(treeid).ToString();
      
            // Needs a row for the id, else Rows[0] throws; a flag is true only when its text is
            // exactly "1".
            DataSet ds_page = DBHelper.Instance.ExeDataSet(" select needaudit, ispublic from portal_pages where id=" + treeid);
            needaudit = ((ds_page.Tables[0].Rows[0]["needaudit"].ToString()=="1")  ?  true  : false ); 
            ispublic = ((ds_page.Tables[0].Rows[0]["ispublic"].ToString() == "1") ? true : false ); 

           

            // Audit with viewall: all non-deleted rows. Audit, public: others' passed rows, the
            // user's own, and rows whose audit log names the user as toid. Audit, private: own and
            // audit-log rows. No audit: all rows if viewall or public, else only own.
            if (needaudit)
            {
                if (canviewall)
               {
                   sql = "  select *, row_number() over (order by id desc) as rowindex from v_pagevote  where treeid=" + treeid + " and isdelete=0 ";
               }
               else
               {
      
                   if (ispublic)
                   {
                       sql = "   select *, row_number() over (order by id desc) as rowindex from v_pagevote  where treeid=" + treeid + " and isdelete=0  ";
                       sql += "   and   ((ispass=1 and uid<>" + uid + ")  or (uid=" + uid + ")  or  (id in ( select distinct itemid   from portal_page_audit_log where treeid=" + treeid + " and toid=" + uid + " ) )) ";
                   }
                   else
                   {
                      // need audit and not public 
                       sql = "   select *, row_number() over (order by id desc) as rowindex from v_pagevote  where treeid=" + treeid + " and isdelete=0  ";
                       sql += "   and  ((uid=" + uid + ")  or  (id in ( select distinct itemid   from portal_page_audit_log where treeid=" + treeid + " and toid=" + uid + " ) )) ";
                
                   }
                }

            }
            else
            {
                // no need audit 
               
                if (canviewall)
                {
                    sql = "  select *, row_number() over (order by id desc) as rowindex from v_pagevote  where treeid=" + treeid + " and isdelete=0  ";
                }
                else
                {
                   // can not viewall 
                    if (ispublic)
                      
                    {
                        sql = "  select *, row_number() over (order by id desc) as rowindex from v_pagevote  where treeid=" + treeid + " and isdelete=0  ";
                    }
                    else
                    {
                        sql = "  select *, row_number() over (order by id desc) as rowindex from v_pagevote   where uid=" + uid + " and  treeid=" + treeid + " and isdelete=0 ";
                    }
                }

            }

         

            // row_number orders rows newest id first, giving a fixed order across pages; the page
            // size comes from hf_pagesize.
            sql = Helper.PrepareSql(sql, _currentpage, int.Parse(hf_pagesize.Value), ref _recordCount);

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);


             // Replaces the count from PrepareSql with one over every v_pagevote row of the page,
             // without the filters above.
             _recordCount = int.Parse(DBHelper.Instance.ExeScalar(" select count(*)  from v_pagevote where treeid="+treeid).ToString());
  


            // Pager links carry treeid, types, node and tabid from the request, ending in & so
            // another parameter can follow.
            lbl_pagesize.Text = Helper.Pagination(_recordCount, int.Parse(hf_pagesize.Value), _currentpage, "?treeid=" + treeid + "&types="+Request.QueryString["types"]+"&node=" + Request.QueryString["node"] + "&tabid=" + Request.QueryString["tabid"] + "&");
            // cedit ends true only in edit mode with canedit passed.
            if (PortalHelper.iseditmode )
            {
                cedit = canedit;
            }
            else
            {
                cedit = false;
            }
            rpt_list.DataSource = ds;
            rpt_list.DataBind();


          
        }

        /// <summary>
        /// Header and footer rows are skipped; a data row shows its audit panel only on audited
        /// pages and its edit block only in edit mode.
        /// </summary>
        protected void rpt_list_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                DataRowView row = e.Item.DataItem as DataRowView;
                Panel pnl_audit = e.Item.FindControl("pnl_audit") as Panel;
                HtmlGenericControl pnl_edit = e.Item.FindControl("pnl_edit") as HtmlGenericControl;
                

                if (needaudit)
                {
                    pnl_audit.Visible = true;
                }
                else
                {
                    pnl_audit.Visible = false;
                }

                if (PortalHelper.iseditmode)
                {
                    pnl_edit.Visible = true;
                }
                else
                {
                    pnl_edit.Visible = false;
                }
            }
        }


    }
}
