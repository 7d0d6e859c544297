/*
 * Reads and writes the forum's boards, posts and replies through DBHelper.Instance. It reads
 * navigation and menu data through Helper.GetCache, keyed by view name. Menu readers filter the
 * cached menu tables in memory as DataViews. The writers send SQL batches that also keep per-board
 * counters in portal_forums_menusmall and per-user counters in users_users in step with the post
 * and reply tables. Posting, deleting and replying evict the "forums_menu_" entry from
 * HttpContext.Current.Cache before their batch runs. Two SetPath overloads build breadcrumb
 * navigation from v_forums_nav.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;

using System.Web.UI.WebControls;

namespace Portal.BLL
{
    /// <summary>
    /// 论坛
    /// </summary>
    public class ForumsHelper
    {
        /// <summary>
        /// 获取主题列表
        /// </summary>
        public static DataSet GetPostList(int smallid, int bigid)
        {
            // An empty order field with isdesc true makes the full overload sort the last
            // statement by lastreplydate descending.
            return GetPostList(smallid, bigid, "", true);
        }
        public static DataSet GetPostList(int smallid, int bigid, string orderbyfield, bool isdesc)
        {
            string post_sql = @" 
             select * from v_forums_post
            ";

            // Each posttype gets its own SELECT, and the four are joined into one batch. The
            // result sets come back in the order posttype 3 (all boards), 2 (this big board), 1
            // (this small board), 0 (this small board).
            string post_hotv = post_sql + "  where posttype=3 order by id desc ";
            string post_b = post_sql + "  where posttype=2 and bigid=" + bigid + " order by id desc ";

            string post_c = post_sql + "  where posttype=1 and smallid=" + smallid + "   order by id desc ";



            // Only this last statement has no ORDER BY of its own. The ORDER BY appended below
            // therefore sorts only the posttype 0 rows, and the first three sets stay ordered by
            // id descending.
            string post_d = post_sql + "  where posttype=0 and smallid=" + smallid;

            string sql = post_hotv + post_b + post_c + post_d;

            // A non-empty field that holds anything other than word characters, dots, square
            // brackets or commas is dropped, and the sort falls back to lastreplydate. For
            // example, "replycount,click" passes, but "click desc" is reset because of its space.
            if (orderbyfield != null && orderbyfield != "" && !Regex.IsMatch(orderbyfield, @"^[\w\.\[\],]+$"))
            {
                orderbyfield = "";
            }

            if (orderbyfield == "")
            {
                if (isdesc)
                {
                    sql += " order by lastreplydate desc ";

                }
                else
                {
                    sql += " order by lastreplydate asc ";
                }
            }
            else
            {
                if (isdesc)
                {
                    sql = sql + " order by " + orderbyfield + " desc ";

                }
                else
                {
                    sql = sql + " order by " + orderbyfield + "  asc ";
                }
            }
            // The direction keyword comes from isdesc in both branches, so a multi-column field
            // such as "a,b" applies the direction only to its last column.
            return DBHelper.Instance.ExeDataSet(sql);
        }
        /// <summary>
        /// 设置当前路径
        /// </summary>
        public static void SetPath(int smallid, int bigid, Label lb)
        {
            string sql = @"  select * from  v_forums_nav";

            // The nav view is cached under the key "v_forums_nav". If the cache call yields no
            // DataSet, the label is left as it was.
            DataSet ds = Helper.GetCache("v_forums_nav", sql) as DataSet;

            if (ds != null)
            {
                // smallid wins over bigid. A matching small board gives the three-level trail home
                // » big board » small board, and the small board's anchor gets id 'boardname'.
                if (smallid > 0)
                {
                    DataView dv = new DataView(ds.Tables[0]);
                    dv.RowFilter = " smallid=" + smallid;
                    if (dv.Count > 0)
                    {
                        DataRowView rowview = dv[0];
                        lb.Text = "<a href=forums.aspx>论坛首页</a>  » ";
                        lb.Text += "<a href=forums.aspx?bigid=" + rowview["bigid"] + ">" + rowview["bigmenuname"] + "</a>  » ";
                        lb.Text += "<a id='boardname' href=Forums_List.aspx?smallid=" + rowview["smallid"] + ">" + rowview["smallmenuname"] + "</a>  ";
                    }
                    else
                    {
                        // An unknown smallid still shows the home link followed by a separator.
                        lb.Text = "<a href=forums.aspx>论坛首页</a>  » ";
                    }
                }
                else if (bigid > 0)
                {
                    DataView dv = new DataView(ds.Tables[0]);
                    dv.RowFilter = " bigid=" + bigid;
                    if (dv.Count > 0)
                    {
                        DataRowView rowview = dv[0];
                        lb.Text = "<a href=forums.aspx>论坛首页</a>  » ";
                        lb.Text += "<a href=forums.aspx?bigid=" + rowview["bigid"] + ">" + rowview["bigmenuname"] + "</a>  » ";
                    }
                    else
                    {
                        lb.Text = "<a href=forums.aspx>论坛首页</a>  » ";
                    }
                }
                else
                {
                    // With neither id positive, only the home link is shown, with no separator.
                    lb.Text = "<a href=forums.aspx>论坛首页</a>";
                }


            }


        }



      
        /// <summary>
        /// 获取父讨论区
        /// </summary>
        public static DataSet GetAllBigmenu()
        {
            // The rows come sorted by bigorderid and are cached under the key "v_forums_menubig".
            string sql = @"  select * from v_forums_menubig  order by bigorderid asc ";
            return  Helper.GetCache("v_forums_menubig", sql) as DataSet;
        }



        public static DataSet GetMenu() {


            string sql = @"  select * from v_forums_menu ";
            // Holds every small board, and the small-menu lookups below filter it in memory.
            return  Helper.GetCache("v_forums_menu", sql) as DataSet;
        }



        public static DataView GetBigMenuById(int bigid)
        {
            DataView dv = new DataView(GetAllBigmenu().Tables[0]);
            // A bigid of zero or less returns every big board without a filter.
            if (bigid > 0)
            {
                dv.RowFilter = "bigid=" + bigid;
            }
            return dv;
        }


        /// <summary>
        /// 编辑讨论区菜单
        /// </summary>
        public static void UpdateBigMenu(string menuname, string intro, int id, int orderid)
        {
            string sql = @" update portal_forums_menubig set  menuname=@menuname, intro=@intro,  orderid=@orderid where bigid=@id";
            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@menuname", menuname),
                new SqlParameter("@intro",intro),
                new SqlParameter("@id",id),
                new SqlParameter("@orderid",orderid)
            };

            DBHelper.Instance.ExeNonquery(sql, para);
        }


        /// <summary>
        /// 编辑讨论区菜单
        /// </summary>
        public static object InsertBigMenu(string menuname, string intro, int orderid)
        {
            // The batch inserts the row and then selects SCOPE_IDENTITY(), which SQL Server
            // returns as numeric. The caller receives the new bigid as a boxed decimal rather than
            // an int.
            string sql = @" insert into portal_forums_menubig(menuname,intro,orderid) 
                       values(@menuname,@intro,@orderid) select scope_identity() ";

            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@menuname", menuname),
                new SqlParameter("@intro",intro),
                new SqlParameter("@orderid",orderid)
            };
            return DBHelper.Instance.ExeScalar(sql, para);
        }


        public static void DeleteBigMenu(int bigid) {
            // One batch removes the big board and every small board under it. Posts and replies in
            // those boards are not touched here.
            string sql = " delete from portal_forums_menubig where bigid=" + bigid;
            sql += "  delete from portal_forums_menusmall where bigid=" + bigid;
            DBHelper.Instance.ExeNonquery(sql);
        }



        /// <summary>
        /// 获取所有讨论区菜单
        /// </summary>
        public static DataView GetSmallMenuByBigId(int bigid, bool isalwayshow)
        {
            
            
            
            DataView dv = new DataView(GetMenu().Tables[0]);
            // isalwayshow true includes hidden boards. false keeps only rows with isshow=1.
            if (isalwayshow) { 
                dv.RowFilter = "bigid=" + bigid;
            }
            else
            {
                dv.RowFilter = "bigid=" + bigid +" and isshow=1 ";
            }
            return dv;
        }

        public static DataView GetSmallMenuById(int smallid) {


            // Returns an empty view when no board has this smallid.
            return new DataView(GetMenu().Tables[0]) { RowFilter="smallid="+smallid};
        }


        public static void DeleteSmallMenuById(int smallid) {

            // Removes only the board row. Its posts and its parent big board are left in place.
            DBHelper.Instance.ExeNonquery(@" delete from portal_forums_menusmall where smallid=" + smallid);
        }



        public static void UpdateSmallMenuById(string imgurl, string menuname, string description, string borderids, string bordernames, int orderid, string isshow, int smallid,int bigid,string style) {

            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@imgurl", imgurl),
                new SqlParameter("@menuname",menuname),
                new SqlParameter("@description",description),
                new SqlParameter("@borderids",borderids),
                new SqlParameter("@bordernames",bordernames),
                new SqlParameter("@orderid",orderid),
                new SqlParameter("@isshow",isshow),
                new SqlParameter("@smallid",smallid),
                new SqlParameter("@bigid",bigid),
                    new SqlParameter("@style",style)
            };




            // bigid is rewritten along with the other fields, so this update can also move a board
            // under a different big board.
            DBHelper.Instance.ExeNonquery(@" update portal_forums_menusmall set 
        imgurl=@imgurl,
        menuname=@menuname,
        description=@description,
        borderids=@borderids,
        bordernames=@bordernames,
        orderid=@orderid,
        isshow=@isshow ,
        bigid=@bigid, 
        style=@style
        where smallid=@smallid ", para);
        }




        public static object InsertSmallMenu(string imgurl, string menuname, string description, string borderids, string bordernames, int orderid, string isshow, int bigid, string style)
        {




            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@imgurl", imgurl),
                new SqlParameter("@menuname",menuname),
                new SqlParameter("@description",description),
                new SqlParameter("@borderids",borderids),
                new SqlParameter("@bordernames",bordernames),
                new SqlParameter("@orderid",orderid),
                new SqlParameter("@isshow",isshow),
                new SqlParameter("@bigid",bigid),
                new SqlParameter("@style",style) 
            };

            // Returns the new smallid from SCOPE_IDENTITY() as a boxed numeric value.
            return DBHelper.Instance.ExeScalar(@" 
insert into portal_forums_menusmall(imgurl,menuname,description,borderids,bordernames,orderid,isshow,bigid,style)
values(@imgurl, @menuname, @description,@borderids,@bordernames,@orderid, @isshow,@bigid,@style) select scope_identity()
      ", para);


        }



           /// <summary>
           /// 更新主题信息
           /// </summary>
        public static void Forums_UpdatePost(int posttype , string hearttype ,string title,string contents , int id,string style)
        {

            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@posttype", posttype),
                new SqlParameter("@hearttype",hearttype),
                new SqlParameter("@title",title),
                new SqlParameter("@contents",contents),
                new SqlParameter("@id",id),
                                new SqlParameter("@style",style)
            };





            // Only the type, mood, title, style and body change. Counters, dates, the sender and
            // the board stay as they were.
            string sql = @"
 
update portal_forums_post
          set
         posttype=@posttype
        ,hearttype=@hearttype
        ,title=@title
        ,style=@style
        ,contents=@contents
     where id=@id
 ";

            DBHelper.Instance.ExeNonquery(sql, para);
        }


        /// <summary>
        /// 发表新帖子
        /// </summary>
        public static object Forums_NewPost(int posttype, string hearttype, string title, string contents, int smallid, int senderid, string senderusername,string style)
        {
            // A new topic counts its author as the last replier, with both dates set to now,
            // replycount 0, click 1 and islock 0.
            return Forums_NewPost(posttype, hearttype, title, contents, smallid, senderid, senderusername, DateTime.Now, senderid, senderusername, DateTime.Now, 0, 1, style, 0);
        }

        /// <summary>
        /// 发表新帖子
        /// </summary>
        public static object Forums_NewPost(int posttype , string hearttype ,string title ,string contents ,int smallid  , int senderid , string senderusername,DateTime createdate,  int lastreplyuserid , string lastreplyusername , DateTime lastreplydate , int replycount  , int click,string style ,int islock)
        {

            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@posttype", posttype),
                new SqlParameter("@hearttype",hearttype),
                new SqlParameter("@title",title),
                new SqlParameter("@contents",contents),
                new SqlParameter("@smallid",smallid),
                new SqlParameter("@senderid",senderid),
                new SqlParameter("@senderusername",senderusername),
                new SqlParameter("@createdate",createdate),
                 new SqlParameter("@lastreplyuserid",lastreplyuserid),
                new SqlParameter("@lastreplyusername",lastreplyusername),
                new SqlParameter("@lastreplydate",lastreplydate),
                new SqlParameter("@replycount",replycount),
                new SqlParameter("@click",click),
                  new SqlParameter("@style",style),
                new SqlParameter("@islock",islock)
            };



            

            // The batch inserts the post and keeps its id in @postid. It deletes portal_forums_pid
            // rows whose createdate is more than one day boundary before today and records the new
            // id with today's date, embedded as text from DateTime.Today. It raises the board's
            // totalsubject and totalreply by 1 and points its last-post fields at this post. It
            // then adds 1 to the author's forumpostcount and ends by selecting @postid.
            string sql = @"
DEClARE @postid int 
INSERT INTO portal_forums_post
           (
         posttype
        ,hearttype
        ,title
        ,contents
        ,smallid

        ,senderid
        ,senderusername
        ,createdate
 
        ,lastreplyuserid
        ,lastreplyusername
        ,lastreplydate

        ,replycount
        ,click
        ,style
        ,islock
)
     VALUES
 (
          
       @posttype
      ,@hearttype
      ,@title
      ,@contents
      ,@smallid

      ,@senderid
      ,@senderusername
       ,@createdate
 
       ,@lastreplyuserid
       ,@lastreplyusername
       ,@lastreplydate
       
        ,@replycount
        ,@click
        ,@style
        ,@islock
)        

SELECT @postid=SCOPE_IDENTITY()
" 
+ "\r\nDELETE FROM [portal_forums_pid] WHERE DATEDIFF(d, createdate, GETDATE()) >1\r\nINSERT INTO [portal_forums_pid] (pid,smallid,createdate) VALUES(@postid,@smallid,'" + DateTime.Today + "' )\r\n"
 + @"

update portal_forums_menusmall set 
totalsubject=totalsubject+1,
totalreply=totalreply+1,
lastreplyuid=@lastreplyuserid,
lastreplyname=@lastreplyusername,
lastreplydate=@lastreplydate,
lastpost=@title,
lastpostid=@postid
where smallid=@smallid;
update users_users set forumpostcount=forumpostcount+1 where uid=@senderid
select @postid

";
            // The cache entry is evicted before the batch executes, so it is gone even if the SQL
            // then fails.
            HttpContext.Current.Cache.Remove("forums_menu_");

            // The scalar is the final SELECT @postid, which is the new post's id.
            return DBHelper.Instance.ExeScalar(sql, para) ;
        }




        /// <summary>
        /// 删除主题信息
        /// </summary>
        public static void Forums_DelPost(int topicid ,int smallid ,int senderid  ) {

            // The delete matches only when the id, board and sender all agree. @@rowcount then
            // gates the follow-up: replies are removed, the board's totalsubject drops by 1 and
            // the sender's forumpostcount drops by 1. totalreply is left unchanged.
            string sql = @"
 delete from portal_forums_post where id=@topicid and smallid=@smallid and senderid=@senderid
 if @@rowcount>0
 begin
 delete from portal_forums_reply where postid=@topicid
 update portal_forums_menusmall set totalsubject=totalsubject-1 where smallid=@smallid
update users_users set forumpostcount=forumpostcount-1 where uid=@senderid
 end

";
            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@topicid", topicid),
                new SqlParameter("@smallid",smallid),
                new SqlParameter("@senderid",senderid) 
            };


            HttpContext.Current.Cache.Remove("forums_menu_");
            DBHelper.Instance.ExeNonquery(sql, para);
        }

        /// <summary>
        /// 锁定主题
        /// </summary>
        public static void Forums_LockPost(int topicid) {

            // Flips islock: 1 becomes 0, and any other value becomes 1. If the topic id does not
            // exist, @islock stays NULL, the test fails, it is set to 1, and the update changes no
            // rows.
            DBHelper.Instance.ExeNonquery(" declare @islock int select @islock=islock from portal_forums_post where id=" + topicid + " ;   if(@islock=1)  set @islock=0 else set @islock=1   update portal_forums_post set islock=@islock where id=" + topicid + "");
        }




        /// <summary>
        /// 回复主题信息
        /// </summary>
        public static void Forums_ReplyPost(string title, string contents, int postid,int smallid, int lastreplyuserid, string lastreplyusername, DateTime lastreplydate, string posttitle)
        {


            // title is the reply's own title. posttitle is the parent topic's title, which becomes
            // the board's last-post text.
            SqlParameter[] para = new SqlParameter[] {
                  
                new SqlParameter("@title",title),
                new SqlParameter("@contents",contents),
                new SqlParameter("@postid",postid),
                new SqlParameter("@smallid",smallid),
                 new SqlParameter("@lastreplyuserid",lastreplyuserid),
                new SqlParameter("@lastreplyusername",lastreplyusername),
                new SqlParameter("@lastreplydate",lastreplydate),
                    new SqlParameter("@posttitle",posttitle)
            };



            // The batch stores the reply and applies the same portal_forums_pid pruning and insert
            // as a new post, keyed by the parent postid. It adds 1 to the board's totalreply and
            // points the board's last-post fields at the parent topic. It then adds 1 to the
            // replier's forumreplycount, and on the topic it sets the last-reply fields and adds 1
            // to replycount.
            string sql = @"


insert into portal_forums_reply(title,contents,replyuid,replyusername,replydate,postid)
values(@title,@contents,@lastreplyuserid,@lastreplyusername,@lastreplydate,@postid)  

 
" 
+ "\r\nDELETE FROM [portal_forums_pid] WHERE DATEDIFF(d, createdate, GETDATE()) >1\r\nINSERT INTO [portal_forums_pid] (pid,smallid,createdate) VALUES(@postid,@smallid,'" + DateTime.Today + "' )\r\n" 
+ @"

update portal_forums_menusmall set 
totalreply=totalreply+1,
lastreplyuid=@lastreplyuserid,
lastreplyname=@lastreplyusername,
lastreplydate=@lastreplydate,
lastpost=@posttitle,
lastpostid=@postid
where smallid=@smallid;

update users_users set forumreplycount=forumreplycount+1 where uid=@lastreplyuserid ;

update portal_forums_post set lastreplyuserid=@lastreplyuserid,
lastreplyusername=@lastreplyusername,
lastreplydate=@lastreplydate,
replycount=replycount+1 where id=@postid


";
            HttpContext.Current.Cache.Remove("forums_menu_");
            DBHelper.Instance.ExeNonquery(sql,para);
        }

        /// <summary>
        /// 编辑回复信息
        /// </summary>
        public static void Forums_ReplyPostUpdate(string title, string contents , int id)
        {
            // The reply is matched on replyid. Only title and contents change, while the author
            // and date stay.
            string sql = " update portal_forums_reply set title=@title, contents=@contents where replyid=" + id;
            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@title",title),
                new SqlParameter("@contents",contents),
                new SqlParameter("@id",id)};
            DBHelper.Instance.ExeNonquery(sql, para);
        }



        /// <summary>
        /// 设置当前路径
        /// </summary>
        public static void SetPath(string smallid, HyperLink hp_menubig, HyperLink hl_small)
        {
            // The DataSet is cached in session per raw smallid string, so "5" and "05" get
            // separate entries. An empty result is cached too.
            DataSet ds = HttpContext.Current.Session["currentpath_" + smallid] as DataSet;
            if (ds == null)
            {
                ds = new DataSet();

                int sid;
                // A non-numeric smallid parses to 0, and the query then looks up smallid=0.
                int.TryParse(smallid, out sid);
          
               string sql = " select * from v_forums_nav where smallid=" + sid;

               ds = DBHelper.Instance.ExeDataSet(sql);

                HttpContext.Current.Session["currentpath_" + smallid] = ds;
            }
            // With no nav row, both links are left unchanged.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return;
            }

            // This overload reads the bigname and smallname columns, and its small-board link
            // targets ForumsList.aspx.
            hp_menubig.Text = ds.Tables[0].Rows[0]["bigname"].ToString();
            hp_menubig.NavigateUrl = "forums.aspx?bigid=" + ds.Tables[0].Rows[0]["bigid"].ToString();

            hl_small.Text = ds.Tables[0].Rows[0]["smallname"].ToString();
            hl_small.NavigateUrl = "ForumsList.aspx?smallid=" + ds.Tables[0].Rows[0]["smallid"].ToString();
        }
    }
}
