/*
 * Returns all users_dept rows ordered by orderid as one DataTable.
 */
using System.Data;

/// <summary>
/// 部门
/// </summary>
public class DeptHelper
{
    public static DataTable GetDept()
    {
        return DBHelper.Instance.ExeDataSet("select * from users_dept order by orderid").Tables[0];
    }
}
