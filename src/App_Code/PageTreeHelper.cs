/*
 * Manages the portal_pages hierarchy, where each row points to its parent through parentid, with 0
 * for a top-level page, and stores a dot-delimited path of ancestor ids. Two recursive builders
 * turn a page table into controls: CreateTreeViewRecursive fills a TreeView with linked nodes, and
 * CreateLevelDropDown fills a DropDownList whose box-drawing prefixes show depth. InsertPage adds
 * a row and derives its path from the parent's, UpdatePage hands editing to the sp_movepage
 * procedure, and both act on the portal_pages cache key afterwards.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections; 

     


    public class PageTreeHelper
    {

        public static DataTable   GetPageTreeDataTable(String mid)
        {
            // int.Parse rejects a non-numeric module id with FormatException before the query is
            // built.
            string sql = "  select * from portal_pages where moduleid=" + int.Parse(mid);

            return DBHelper.Instance.ExeDataSet(sql).Tables[0];

        }

        /// <summary>
        /// 递归初始化树结构
        /// </summary>
        /// <param name="tv"></param>
        /// <param name="dataSource"></param>
        /// <param name="parentid"></param>
        public static void CreateTreeViewRecursive(TreeView tv, DataTable dataSource, int parentid, String url)
        {
            // Starts from the TreeView's root collection; passing parentid 0 builds the whole
            // tree.
            CreateTreeViewRecursive(tv.Nodes, dataSource, parentid,url);
        }

        private static void CreateTreeViewRecursive(TreeNodeCollection nodes, DataTable dataSource, int parentid, String url)
        {
            // Each level is one filter over the in-memory table, so the rows must form a tree; a
            // parentid chain that loops back on itself would recurse without end.
            string expression = String.Format("parentid={0}", parentid);//根据expression 筛选

            DataRow[] rows = dataSource.Select(expression);

            TreeNode node;

            string types = "";
            foreach (DataRow row in rows)
            {
                 types = row["types"].ToString();

                node = new TreeNode();

                node.Text = row["pagename"].ToString();
                node.Value = row["id"].ToString();
                // For url edit.aspx, page 12 of type news on tab 3 and mid=5 in the request, the
                // link is edit.aspx?treeid=12&mid=5&types=news&tabid=3.
                node.NavigateUrl = url + "?treeid=" + row["id"].ToString() + "&mid=" + HttpContext.Current.Request.QueryString["mid"] + "&types=" + row["types"].ToString() + "&tabid=" + row["tabid"].ToString();  //带源文件的类型信息
                nodes.Add(node);

                // Children go under the node just created, depth first, so siblings appear in the
                // order Select returns them.
                CreateTreeViewRecursive(node.ChildNodes, dataSource, Int32.Parse(node.Value),url);

            }
        }
        ///<summary> 
        /// 建立具有下拉层级 
        ///</summary> 
        /// <param name="ddlst"></param> 
        public static void CreateLevelDropDown(DropDownList ddlst, DataTable dt)
        {
            System.Collections.ArrayList list = new ArrayList();

            // Roots are rows with parentid 0; each root's subtree is written out before the next
            // root.
            DataRow[] findrows = dt.Select("parentid=0");

            foreach (DataRow row in findrows)
                CreateLevelDropDownAssistant(dt, ref list, row, String.Empty);

            ListItem[] myitems = new ListItem[list.Count];
            list.CopyTo(myitems);

            ddlst.Items.AddRange(myitems);

        }

        #region Create Level Drop Down List_重载 
        /// 
        /// <summary>
        /// 递归 
        /// </summary>  
        /// <param name="items"></param> 
        /// <param name="parentRow"></param>
        /// <param name="curHeader"></param> 

        public static void CreateLevelDropDownAssistant(DataTable dt, ref ArrayList items, DataRow parentRow, string curHeader)
        {

            //建立当前项 
            ListItem item = new ListItem(curHeader + parentRow["pagename"].ToString(), parentRow["id"].ToString());
            // Items are added depth first, each parent before its children, so the list reads as
            // an indented outline.
            items.Add(item);
            // Delete marks the row deleted, which hides it from later Select calls so no row is
            // listed twice; this changes the caller's table.
            parentRow.Delete();//去除掉暂时已访问的节点 
            //处理其子项 
            DataRow[] childrenRows = dt.Select("parentid='" + item.Value + "'");
            // All children but the last get a "├" mark and the last gets "└", after the parent's
            // prefix is rewritten with ├ turned into │ and └ into ├. Example: root A with children
            // B and C gives A, ├B, └C; B's children D and E then get │├D and │└E.
            for (int i = 0; i < childrenRows.Length - 1; i++)
                CreateLevelDropDownAssistant(dt, ref items, childrenRows[i], curHeader.Replace("├", "│").Replace("└", "├") + "├");
            //此处 全角字符的 "├" 一定要使用，否则Replace将出现问题 
            if (childrenRows.Length > 0)//将最后孩子的改为 "└" 
                CreateLevelDropDownAssistant(dt, ref items, childrenRows[childrenRows.Length - 1], curHeader.Replace("├", "│").Replace("└", "├") + "└");

        }
        #endregion



        /// <summary> 
        /// 根据栏目Id获取孩子数量
        /// </summary> 
        /// <param name="pid"></param> 
        /// <returns></returns> 
        public static int GetPageChildCount(int pid)
        {
            // Counts direct children only, not deeper descendants.
            string sql = " select count(*) from portal_pages where parentid=" + pid;

            return int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());

        }

        /// <summary>
        /// 删除栏目
        /// </summary>
        /// <param name="id"></param>
        public static void DelPageById(int id)
        {
            string sql = "delete from portal_pages where id=" + id;



            // Only the row with this id is removed; rows whose parentid names it are not touched
            // here.
            DBHelper.Instance.ExeNonquery(sql);


        }

        /// <summary>
        /// 插入栏目
        /// </summary>
        /// <returns></returns>
        public static object InsertPage(int parentId, String pagename, String pageurl, int orderid
            , String types, String mid, String tabid, String note)
        {

            SqlParameter parameter = new SqlParameter("@id", SqlDbType.Int);
            parameter.Direction = ParameterDirection.Output;

            // The INSERT and scope_identity() run as one batch, so ExeScalar returns the id
            // generated by this insert.
            string strSql = @"
insert into portal_pages
(pagename,parentid,orderid,note,types,moduleid,tabid)
values(
@pagename,@parentid,@orderid,@note,@types,@moduleid,@tabid
)  select scope_identity();
";

            SqlParameter[] prams ={                                
                                   new SqlParameter("@pagename",pagename), 
                                   new SqlParameter("@ParentID",parentId),  
                                   new SqlParameter("@orderid",orderid), 
                                   new SqlParameter("@pageurl",pageurl), 
                                   new SqlParameter("@note",note), 
                                   new SqlParameter("@types",types),   
                                   new SqlParameter("@moduleid ",mid), 
                                   new SqlParameter("@tabid",tabid),                                         
                                   parameter }
                                ;

            object id = DBHelper.Instance.ExeScalar(strSql, prams); //返回 new Id


            // A top-level page gets the path .id., for example .7. for id 7.
            if (parentId == 0)
            {
                DBHelper.Instance.ExeNonquery(" update portal_pages set path='." + id + ".' where id=" + id + "");
            }
            else
            {
               
                // A child's path is the parent's path followed by its own id and a dot: parent
                // path .7. and new id 12 give .7.12.
                DBHelper.Instance.ExeNonquery(" declare @path nvarchar(200)  select @path=path from portal_pages where id=" + parentId + " ; update portal_pages set path=@path+'" + id + ".' where id=" + id + "");
            }


            // Passes the same portal_pages key that UpdatePage removes from the cache.
            Helper.Refresh("portal_pages");

            return id;

        }



        /// <summary>
        /// 修改栏目
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static object UpdatePage(int id, int parentId, String pagename, String pageurl, int orderid
            , String types, String note)
        {
            // Null or empty types default to "pages"; only an empty pageurl, not a null one, is
            // replaced by the page name.
            if (string.IsNullOrEmpty(types))
                types = "pages";
            if (pageurl == "")
                pageurl = pagename;

            string procName = "sp_movepage";

            // The procedure's @CataPath output value is read back after the call and returned; it
            // is sized to 200 characters like the path variable InsertPage uses.
            SqlParameter catapath = new SqlParameter("@CataPath", SqlDbType.NVarChar,200);
            catapath.Direction = ParameterDirection.Output;

            ///准备参数 
            SqlParameter[] prams = { 
                                    new SqlParameter("@ParentID",parentId),
                                    new SqlParameter("@id",id), 
                                   new SqlParameter("@orderid",orderid), 
                                   new SqlParameter("@note",note), 
                                   new SqlParameter("@types",types),   
                                   new SqlParameter("@pagename",pagename), 
                                   new SqlParameter("@pageurl",pageurl), 
                                   catapath}
                                ;
            DBHelper.Instance.ExeNonquery(procName, prams, CommandType.StoredProcedure);

            // Drops the portal_pages cache entry once the procedure has run.
            HttpContext.Current.Cache.Remove("portal_pages");
            return catapath.Value;

        }





    }
