/*
 * Reads the portal_pages rows through Helper.GetCache under the key portal_pages, ordered by
 * orderid and then id. The public BuildTree(mid) returns a new DataTable holding only that
 * module's rows, still in that order.
 */
using System.Linq;
using System.Data;

namespace Portal.BLL
{
    /// <summary>
    /// 树结构帮助类
    /// </summary>
    public class TreeHelper
    {
        /// <summary>
        /// 构建MOD树
        /// </summary>
        /// <returns></returns>
        public static DataTable BuildTree(int mid)
        {
            DataTable d=BuildTree();
            DataView dv = new DataView(d);
            dv.RowFilter = " moduleid=" + mid;
            // ToTable copies the filtered rows in view order, so changes made to the returned
            // table do not reach the cached one.
            return dv.ToTable();
            
        }


        /// <summary>
        /// 构建树结构,按orderid排序
        /// </summary>
        private static DataTable BuildTree()
        {
            string sql = " select * from portal_pages order by orderid asc , id asc   ";
            DataSet ds = Helper.GetCache("portal_pages", sql) as DataSet;
            if (ds != null)
            {
                return ds.Tables[0];
            }
            return null;
        }
    }
}
