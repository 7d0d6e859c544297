/*
 * Edits one node of the portal_pages tree, chosen by the treeid query value. On first load it
 * fills the parent drop-down with the module's page tree, reads the node's row into the form, and
 * preselects its parent and type. Saving rejects a move under the node itself or any of its
 * descendants by checking the dot-delimited path column. It then runs one SQL batch that keeps
 * names unique per parent and type, and rewrites the path prefix of the node's whole subtree.
 * Deletion is refused while children exist. treeid, tabid and mid are re-read in every Page_Load,
 * so the click handlers depend on it having run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Portal.Admin
{
    public partial class Pagetreeedit : AdminPoweruserPage
    {
        /// <summary>
        /// "0" means no node was chosen; Page_Load stops early on that value.
        /// </summary>
        string treeid = "0";
        string tabid = "0";
        string mid = "0";
        protected void Page_Load(object sender, EventArgs e)
        {

            // May be null when absent; it is only concatenated into URLs, where null becomes an
            // empty string.
            tabid = Request.QueryString["tabid"];
            if (Request.QueryString["treeid"] != null)
                treeid = Request.QueryString["treeid"];
            // Without a node there is nothing to load, so the page shows a message with a link
            // back and skips all binding.
            if (treeid == "0")
            {
                Helper.Result(this, "请选择一个节点.或者新建Pages页面", "../portal/default.aspx?tabid=" + tabid);
                return; 
            }
            mid = Request.QueryString["mid"];
            hl_back.NavigateUrl = "PageTree.aspx?tabid=" + tabid + "&mid=" + mid;
                   
            
            if (!IsPostBack)
            {

                // The drop-down must be filled before the FindByValue calls below, or they would
                // find no items.
                BindDropdownList();
            

                del.Visible = true;

                // Rows[0] expects the id to exist; a non-numeric treeid makes int.Parse throw
                // before any query runs.
                DataRow dr = DBHelper.Instance.ExeDataSet("select * from portal_pages where id="+int.Parse(treeid)).Tables[0].Rows[0];
                
                
                txt_pagename.Text =dr["pagename"].ToString();
                txt_pageurl.Text = dr["pageurl"].ToString() ;
                string parentid = dr["parentid"].ToString();
                txt_note.Text = dr["note"].ToString();
                txt_orderid.Text =  dr["orderid"].ToString() ;
                // Flags are stored as "1"/"0", and any other value reads as unchecked.
                cb_needaudit.Checked =  dr["needaudit"].ToString()=="1" ?true:false ;
                cb_ispublic.Checked=  dr["ispublic"].ToString() =="1" ?true:false ;
 
                try
                {

                    // FindByValue returns null when the parent id is not among the list items, and
                    // the empty catch swallows the resulting exception so the default selection
                    // stays.
                    ddl_parentname.Items.FindByValue(parentid).Selected = true;

                }
                catch
                { 
                
                }

                try
                {

                    // The type is locked only when the stored type matches an item; otherwise the
                    // exception skips the Disable line and the list stays editable.
                    ddl_pagetype.Items.FindByValue(dr["types"].ToString()).Selected = true;
                    ddl_pagetype.Enabled = false;

                }
                catch
                { 
                
                }

            }
            else
            {
                // Runs on every postback, before the click handlers fire.
                Helper.Refresh("portal_pages");
            }
        }


        protected void BindDropdownList()
        {
            //绑定下拉列表
            DataTable dt = PageTreeHelper.GetPageTreeDataTable(Request.QueryString["mid"]);
            // The list holds the module's page tree; the selected value becomes the new parentid
            // on save, and "0" stands for the root.
            PageTreeHelper.CreateLevelDropDown(ddl_parentname, dt);
    

        }
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            //修改
            string pagename = txt_pagename.Text;
            string note = txt_note.Text;
            string pageurl = txt_pageurl.Text;
            string needaudit = cb_needaudit.Checked ? "1":"0";
            string ispublic = cb_ispublic.Checked ? "1" : "0";
            string parentid = (ddl_parentname.SelectedItem == null) ? "0" : ddl_parentname.SelectedItem.Value;
            // An empty order box is stored as 0.
            string orderid = (txt_orderid.Text == "") ? "0" : txt_orderid.Text ;
            string types=ddl_pagetype.SelectedItem.Value;
            // Catches the direct case of a node chosen as its own parent; the path check below
            // catches deeper cycles.
            if (treeid == parentid)
            {
                Helper.Result(this, "无法将自己类移动到自己类中");
                return;
            }
            // The old path is read before any update, because it is the prefix later replaced in
            // every descendant.
            string orgpath = DBHelper.Instance.ExeScalar("select path from portal_pages where id=" + int.Parse(treeid)).ToString();
            string parentpath = "";
            if (ddl_parentname.SelectedItem.Value != "0")
            { 
              
                parentpath =  DBHelper.Instance.ExeScalar("select path from portal_pages where id=" + int.Parse(ddl_parentname.SelectedItem.Value)).ToString() ;
            }
            else
            { 
                   
            // The root's path is ".", so a top-level node with id 7 gets the path ".7.".
            parentpath = ".";
            }
            // Paths list the ancestor ids between dots, so the dots keep id 5 from matching 15.
            // Example: moving node 5 under a parent whose path is ".2.5.9." finds ".5." and is
            // rejected.
            if (parentpath.Contains("." + treeid + "."))
            {
                Helper.Result(this, "无法将自己类移动到自己的子类中");
                return;
            }
            SqlParameter[] prams = { new SqlParameter("@newcatname", pagename),
                       new SqlParameter("@newparentid",parentid), 
                       new SqlParameter("@orderid",orderid), 
                new SqlParameter("@note",note),
                new SqlParameter("@types",types),
                   new SqlParameter("@currentid",treeid), 
                           new SqlParameter("@pageurl",pageurl) , 
                         new SqlParameter("@needaudit",needaudit),
                           new SqlParameter("@ispublic",ispublic)  
                           };
   
            // When the parent changes, the batch updates every field including parentid, but only
            // if no row under the new parent has the same name and type; otherwise it selects -1.
            // When the parent stays, an unchanged name finds the row itself in the exists check,
            // so the else branch updates only the other fields and still selects 1.
            string sql = @"
                
 
 
declare @parentid int
declare @pagename nvarchar(500)
 

  

select @pagename=pagename, @parentid=parentid from portal_pages where id=@currentid

if(@parentid!=@newparentid)
 begin
 if(not exists( select * from portal_pages where parentid=@newparentid and pagename=@newcatname and types=@types))
  begin
    update portal_pages set pagename=@newcatname,parentid=@newparentid ,orderid=@orderid,note=@note, needaudit=@needaudit, ispublic=@ispublic where id=@currentid
  select 1  
  end
 else
begin
 select -1
end

end

else

begin
/* 自己类别更新 */
 
if(not exists( select * from portal_pages where parentid=@newparentid and pagename=@newcatname and types=@types))
 begin
    update portal_pages set pagename=@newcatname, orderid=@orderid,note=@note,needaudit=@needaudit,ispublic=@ispublic where id=@currentid
   select 1  

 end
  else

begin
    update portal_pages set   orderid=@orderid,note=@note,needaudit=@needaudit, ispublic=@ispublic  where id=@currentid
select 1
end
 
end
 
   ";


            // ExeScalar yields the value of the batch's last select; null or DBNull is treated as
            // a failure.
            object result = DBHelper.Instance.ExeScalar(sql, prams);

            if (result == null || result == DBNull.Value)
            {

                Helper.Result(this, "系统发生错误，请联系管理员");
            }
            else
            {
                // 1 means the row was written; -1 means the name clashed under a new parent.
                if (int.Parse(result.ToString()) > 0)
                {

                    // Example: a parent path of ".2." and treeid 7 give ".2.7.".
                    string newpath = parentpath + this.treeid + ".";
                    // The update has no WHERE, so every path containing the old prefix is
                    // rewritten. With orgpath ".3.7." and newpath ".2.7.", ".3.7.12." becomes
                    // ".2.7.12.".
                    string sql2 = " update portal_pages set   path=replace(path,@orgpath,@newpath)";
                    SqlParameter[] prams2 = { new SqlParameter("@orgpath", orgpath), new SqlParameter("@newpath", newpath) };

                    DBHelper.Instance.ExeNonquery(sql2, prams2);

                    // Sets the node's own path explicitly, apart from the replace above.
                    string sql3 = " update portal_pages set path=@newpath where id=@currentid";
                    SqlParameter[] prams3 = { new SqlParameter("@newpath", newpath), new SqlParameter("@currentid", treeid) };
                    DBHelper.Instance.ExeNonquery(sql3, prams3);

                    Helper.Result(this, "操作成功","../portal/default.aspx?treeid=" + treeid + "&tabid=" + tabid);
                }
                else
                {

                    Helper.Result(this, "操作失败，类别名称已经存在");
                }

            }
            // Runs after failures too, so the next read of the "portal_pages" cache entry goes
            // back to the database.
            Cache.Remove("portal_pages");  

        }
        protected void del_Click(object sender, EventArgs e)
        {

            // Reads the id from the query string directly rather than from the treeid field.
            int id = int.Parse(Request.QueryString["treeid"]);
            if (Request.QueryString["treeid"] != null)
            {


                // Children must be removed first, so no subtree is left under a deleted node.
                int count = PageTreeHelper.GetPageChildCount(id);
                if (count > 0)
                {

                    Helper.Result(this, "请先删除子页面");
                    return;
                }

                PageTreeHelper.DelPageById(id);
                // Clears the parentid kept in Session.
                Session["parentid"] = null;

                Cache.Remove("portal_pages");

                Helper.Result(this, "操作成功", "../portal/default.aspx?tabid=" + tabid);
            }

        }

        protected void Button1_Click(object sender, EventArgs e)
        {

            // Goes back to the portal page for the same node and tab.
            Response.Redirect("../portal/default.aspx?treeid=" + treeid  + "&tabid=" + tabid);
        }
    }
}
