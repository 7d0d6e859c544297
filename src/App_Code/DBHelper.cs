/*
 * Runs SQL against the database given by Helper.GetCon through one shared instance. Each call
 * creates its own SqlConnection, runs one command or batch, and disposes the connection before
 * returning. ExeDataReader is the exception: its connection stays open until the returned reader
 * is closed. The shorter overloads forward to the fullest one with null parameters and
 * CommandType.Text, and CreateCommand attaches any parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问助手，连接字符串为 web.config 中的 connectionstring
/// </summary>
public class DBHelper
{
    private static readonly DBHelper instance = new DBHelper();

    public static DBHelper Instance
    {
        get { return instance; }
    }

    private SqlCommand CreateCommand(SqlConnection conn, string sql, SqlParameter[] parms, CommandType type)
    {
        SqlCommand cmd = new SqlCommand(sql, conn);
        cmd.CommandType = type;
        if (parms != null)
        {
            foreach (SqlParameter p in parms)
            {
                cmd.Parameters.Add(p);
            }
        }
        return cmd;
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null, CommandType.Text);
    }

    public int ExeNonquery(string sql, SqlParameter[] parms)
    {
        return ExeNonquery(sql, parms, CommandType.Text);
    }

    public int ExeNonquery(string sql, SqlParameter[] parms, CommandType type)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            SqlCommand cmd = CreateCommand(conn, sql, parms, type);
            conn.Open();
            int n = cmd.ExecuteNonQuery();
            // Detaching the parameters lets the caller reuse the same SqlParameter objects on
            // another command; a parameter still owned by this collection would make that Add
            // throw.
            cmd.Parameters.Clear();
            return n;
        }
    }

    public DataSet ExeDataSet(string sql)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself, and each result set of the batch
            // becomes one table of the DataSet.
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(ds);
            return ds;
        }
    }

    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] parms)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            SqlCommand cmd = CreateCommand(conn, sql, parms, CommandType.Text);
            conn.Open();
            object o = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return o;
        }
    }

    public SqlDataReader ExeDataReader(string sql)
    {
        SqlConnection conn = new SqlConnection(Helper.GetCon());
        try
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            conn.Open();
            // With CloseConnection the caller must close or dispose the reader to free the
            // connection; the catch closes the connection only when opening or executing fails.
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch
        {
            conn.Close();
            throw;
        }
    }
}
