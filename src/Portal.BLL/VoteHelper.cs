/*
 * Reads and writes votes: a title row in portal_votetitle and its option rows in
 * portal_votequestions, linked by the title's itemid stored in the options' tid column.
 * GetItemIdByModuleId finds a module's highest title id, and GetVoteByItemId returns that title
 * with its options as two tables of one DataSet. InsertVote writes the title first and uses the id
 * it returns to insert the options; UpdateVote overwrites the title, deletes its options and
 * reinserts them. SetPopDept separately builds list markup from department names, and all database
 * work goes through DBHelper.Instance.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Collections.Generic;
    
namespace Portal.BLL
{
    public class VoteHelper
    {
        /// <summary>
        /// Appends one &lt;li&gt; per users_dept row, in orderid order, to whatever text the
        /// Literal already holds; catname is used both as the rel value and as the link text.
        /// </summary>
        public static void SetPopDept(Literal lb_dept)
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
            int i = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                lb_dept.Text += "    <li><a href=# rel=" + dr["catname"] + ">" + dr["catname"] + "</a></li>";

                i++;
            }
        }
        ///根据ID得到一条投票记录和问题二三方法（若传入-1的话表示不需要uid）
        public static DataSet GetVoteByItemId(int itemId, int uid)
        {
            DataSet ds = new DataSet();
            string strsql;
            // With uid -1 the title is matched by itemid alone; otherwise it must also belong to
            // that uid. Both branches run two statements, so Tables[0] holds the title and
            // Tables[1] its options. The options query ignores uid, so when the uid excludes the
            // title, Tables[0] is empty while Tables[1] can still have rows.
            if (uid == -1)
            {
                strsql = "select * from portal_votetitle where itemid=" + itemId +
                             "  ; select * from portal_votequestions where tid=" + itemId + " ";
                ds = DBHelper.Instance.ExeDataSet(strsql);
            }
            else
            {
                strsql = "select * from portal_votetitle where itemid=" + itemId + " and uid=" + uid + 
                             "  ; select * from portal_votequestions where tid=" + itemId + "  ";
                ds = DBHelper.Instance.ExeDataSet(strsql);
            }
            return ds;
        }

        ///得到投票信息总列表
        public static DataSet GetVotes()
        {
            string sql = " select * from portal_votetitle ";
            return DBHelper.Instance.ExeDataSet(sql);
        }
        ///根据栏目ID查找相对应的投票info投票主题
        public static int GetItemIdByModuleId(int moduleid, int uid)
        {
            string sql = "";
            // The query takes the highest itemid for the module. As elsewhere, uid -1 means the
            // owner is not filtered.
            if (uid == -1)
            {
                sql = "select top 1 itemid  from portal_votetitle where moduleid=" + moduleid + " order by itemid desc    ";
            }
            else
            {
                sql = "select top 1 itemid  from portal_votetitle where moduleid=" + moduleid + " and uid=" + uid + " order by itemid desc    ";
            }

            Object obj = DBHelper.Instance.ExeScalar(sql);
            // Both null and DBNull are mapped to -1, so a module with no matching title returns -1
            // instead of throwing in int.Parse.
            if (obj == null || obj == System.DBNull.Value)
            {
                return -1;
            }
            else
            {

                return int.Parse(obj.ToString());
            }
        }
        ///增加投票信息和投票问题选项
        public static void InsertVote(int moduleid,
                                      string subject, string createdate, int uid, string username,
                                      string expiredate, string Isdisplayresult,
                                      string optiontype, params string[] questions)
        {
            // The insert and SELECT scope_identity() run as one batch, so the scalar result is the
            // itemid just created by this insert.
            string sql = @" insert into portal_votetitle (moduleid,subject,createdate,uid,username,expiredate,Isdisplayresult ,optiontype)
                            values(@moduleid,@subject,@createdate,@uid,@username,@expiredate,@Isdisplayresult,@optiontype );
                           select scope_identity();
         ";
            SqlParameter[] parm ={new SqlParameter("@moduleid",moduleid),
                                  new SqlParameter("@subject",subject),
                                  new SqlParameter("@createdate",createdate),
                                  new SqlParameter("@uid",uid),
                                  new SqlParameter("@username",username),
                                  new SqlParameter("@expiredate",expiredate),
                                  new SqlParameter("@Isdisplayresult",Isdisplayresult),
                                  new SqlParameter("@optiontype",optiontype)
                                 };
            int itemid = int.Parse(DBHelper.Instance.ExeScalar(sql, parm).ToString());

            string StrSql = "";
            List<SqlParameter> questionParms = new List<SqlParameter>();
            // Null or empty entries are skipped, and parameter names are numbered by how many were
            // already added: questions {"Yes","","No"} give @question0="Yes" and @question1="No".
            // Every new option starts with ps 0, all inserts go in one call, and none run when no
            // entry is non-empty.
            foreach (string question in questions)
            {
                if (!string.IsNullOrEmpty(question))
                {
                    string questionName = "@question" + questionParms.Count;
                    StrSql += " insert into portal_votequestions(question,tid,ps) values(" + questionName + "," + itemid + ",0); ";
                    questionParms.Add(new SqlParameter(questionName, question));

                }
            }
            if (StrSql != "")
            {
                DBHelper.Instance.ExeNonquery(StrSql, questionParms.ToArray());
            }
        }
        ///修改投票信息和投票问题跟选项
        public static void UpdateVote(int itemid, int moduleid,
                                      string subject, string createdate, int uid, string username,
                                      string expiredate, string Isdisplayresult,string optiontype, params string[] questions)
        {

            // The statement does not assign moduleid, so a vote's module is left unchanged even
            // though @moduleid is supplied.
            string sql = @" update portal_votetitle  set subject=@subject,createdate=@createdate,uid=@uid,username=@username,expiredate=@expiredate, Isdisplayresult=@Isdisplayresult,optiontype=@optiontype
where itemid=@itemid
         ";
            SqlParameter[] parm ={new SqlParameter("@itemid",itemid),
                                  new SqlParameter("@moduleid",moduleid),
                                  new SqlParameter("@subject",subject),
                                  new SqlParameter("@createdate",createdate),
                                  new SqlParameter("@uid",uid),
                                  new SqlParameter("@username",username),
                                  new SqlParameter("@expiredate",expiredate),
                                  new SqlParameter("@Isdisplayresult",Isdisplayresult),
                                  new SqlParameter("@optiontype",optiontype)
                                 };

            DBHelper.Instance.ExeNonquery(sql, parm);

            // Options are replaced, not matched: all rows for the title are deleted before the new
            // set is inserted, so ps values come only from the incoming strings. The delete and
            // the inserts are separate calls.
            string tsql = " delete from portal_votequestions where tid=" + itemid;
            DBHelper.Instance.ExeNonquery(tsql);
            string StrSql = "";
            List<SqlParameter> questionParms = new List<SqlParameter>();
            int index = 0;
            foreach (string question in questions)
            {
                if (!string.IsNullOrEmpty(question))
                {
                    // Each entry must be "text$count": "Red$5" inserts option Red with ps 5. An
                    // entry without '$' throws when temp[1] is read, after the delete has already
                    // run, and text after a second '$' is dropped.
                    string[] temp = question.Split('$');
                    // index advances only for entries that were added, so names stay consecutive
                    // as in InsertVote.
                    string questionName = "@question" + index;
                    string psName = "@ps" + index;
                    StrSql += " insert into portal_votequestions(question,tid,ps) values(" + questionName + "," + itemid + "," + psName + "); ";
                    questionParms.Add(new SqlParameter(questionName, temp[0]));
                    questionParms.Add(new SqlParameter(psName, temp[1]));
                    index++;


                }
            }
            if (StrSql != "")
            {
                DBHelper.Instance.ExeNonquery(StrSql, questionParms.ToArray());
            }
        }
    }
}
