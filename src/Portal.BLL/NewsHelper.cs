/*
 * Builds and runs the SQL behind a news module: categories, news items, their extra pages and
 * tags, plus two helpers that turn WebForms controls into an inline style attribute and back.
 * Category and list reads go through Helper.GetCache, keyed by a string built from a prefix and
 * the filter values. Every other read and write calls DBHelper.Instance directly. A news item's
 * first page lives in portal_news.contents, and pages 2 and up are rows in portal_newspages
 * numbered by pageindex. The page methods keep that numbering contiguous by shifting indexes on
 * insert and delete. A uid of -1 means the query is not filtered by user.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
namespace Portal.BLL
{
    public class NewsHelper
    {
        /// <summary>
        /// Prefix for category cache keys. GetNewsCategory appends "_moduleid_" and "_uid_", so
        /// moduleid 3 and uid 7 give "cache_news_category__moduleid_3_uid_7" (double underscore,
        /// because the prefix already ends in one).
        /// </summary>
        private static string Cache_News_Category = "cache_news_category_";
        /// <summary>
        /// Prefix for list cache keys, e.g. catid 5 and uid -1 give
        /// "cache_news_list__catid_5_uid_-1".
        /// </summary>
        private static string Cache_News_List = "cache_news_list_";
        /// <summary>
        /// ThreadStatic gives each thread its own cacheKey and sql, so two requests cannot
        /// overwrite each other's values between building and using them. The "" initializer only
        /// runs on the thread that initializes the class, but every method that reads these fields
        /// assigns them first.
        /// </summary>
        [ThreadStatic]
        private static string cacheKey = "";
        [ThreadStatic]
        private static string sql = "";
        public static void RefreshNewsCat()
        {
           
            // Passes the bare prefix rather than a full per-module key.
            Helper.Refresh(Cache_News_Category);
        }
        public static void RefreshNewsCat(int mid)
        {
            // Builds the same "_moduleid_" form GetNewsCategory uses, without its "_uid_" suffix.
            Helper.Refresh(Cache_News_Category + "_moduleid_" + mid);
        }
        public static void RefreshNewsList()
        {
            // Key is the list prefix plus "_catid_" with no id, i.e. "cache_news_list__catid_".
            Helper.Refresh(Cache_News_List + "_catid_");
        }
        public static void RefreshNewsList(int catid)
        {
            Helper.Refresh(Cache_News_List + "_catid_" + catid);
        }
        public static DataSet GetNewsCategory(int moduleid, int uid)
        {
            // Key includes both moduleid and uid, so the filtered and unfiltered (-1) results are
            // cached separately.
            cacheKey = Cache_News_Category + "_moduleid_" + moduleid+"_uid_"+uid;
            // -1 lists categories of every user in the module; any other uid limits them to that
            // user's rows. Both forms sort by orderid, then catid.
            if (uid == -1)
            {
                sql = " select * from portal_newscategory where moduleid=" + moduleid + " order by orderid asc, catid asc  ";
            }
            else
            {
                sql = " select * from portal_newscategory where moduleid=" + moduleid + " and uid=" + uid + @" order by orderid asc, catid asc  ";
            }
         
            // The `as` cast yields null rather than throwing if GetCache returns something other
            // than a DataSet.
            return Helper.GetCache(cacheKey, sql) as DataSet;

        }

        /// <summary>
        /// Reads the news list for one category from v_news, skipping rows with isdeleted=1 and
        /// returning the newest itemid first.
        /// </summary>
        public static DataSet GetNewsListByCatid(int catid, int uid)
        {
            cacheKey = Cache_News_List + "_catid_" + catid + "_uid_" + uid;
            if (uid == -1)
            {
                sql = "select itemid,moduleid,click,intro,source,sourcelink,adddate,littletitle,title,url ,tabid from v_news where catid=" + catid + " and isdeleted=0 order by itemid desc";
            }
            else
            {
                sql = @"select itemid,moduleid,intro,click,source,sourcelink,adddate,littletitle,title,url ,tabid from v_news where catid=" + catid + " and uid=" + uid + @" and isdeleted=0 order by itemid desc";
            }
            return Helper.GetCache(cacheKey, sql) as DataSet;
        }

        /// <summary>
        /// Declares a local sql that hides the thread-static field, so this method's query bypasses
        /// the cache and goes straight to DBHelper.
        /// </summary>
        public static DataSet GetNewsByItemId(int moduleid, int itemId, int uid)
        {
            string sql = "";
            if (uid == -1)
            {
                sql = "select  title,moduleid,intro,uid,username,titleimg,adddate from portal_news where moduleid="
                   + moduleid + " and itemid=" + itemId + @" order by   itemid desc";
            }
            else
            {
                sql = "select  title,moduleid,intro,uid,username,titleimg,adddate from portal_news where  moduleid=" + moduleid
                      + " and uid=" + uid + @"  and itemid=" + itemId + "  order by itemid desc";
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }
        /// <summary>
        /// Soft delete: sets isdeleted=1 on the item and on all its rows in portal_newspages, in
        /// one batch.
        /// </summary>
        public static void DeleteNewsByItemId(int itemId, int uid)
        {
            string sql = "";
            if (uid == -1)
            {
                sql = " update   portal_news  set isdeleted=1 where  itemid=" + itemId;
                sql += @" update portal_newspages set isdeleted=1 where newsid=" + itemId;
            }
            else
            {
                // With a uid, @itemid is filled only if the item belongs to that user. Otherwise
                // it stays NULL, newsid=NULL matches nothing, and the pages are left untouched
                // along with the item.
                sql = @" declare @itemid int "
                            + @" select @itemid=itemid from portal_news where itemid=" + itemId + @" and uid=" + uid + @"; update   portal_news  set isdeleted=1 where  itemid=" + itemId + " and uid=" + uid + "";
                sql += @" update portal_newspages set isdeleted=1 where newsid=@itemid";
            }

            DBHelper.Instance.ExeNonquery(sql);
        }
        /// <summary>
        /// Hard delete of the category row only. News rows with that catid and the cached category
        /// list are not touched here.
        /// </summary>
        public static void DeleteNewsCategory(int catid)
        {
            string sql = " delete from  portal_newscategory where catid=" + catid;
            DBHelper.Instance.ExeNonquery(sql);
        }

        /// <summary>
        /// Parameterized insert. orderid arrives as a string and is passed as-is, and opusername
        /// records UserHelper.GetLoginName at the time of the call.
        /// </summary>
        public static void InsertNewsCategory(int moduleid, string catname, int uid, string username,string orderid)
        {
            string sql = @" insert into portal_newscategory(moduleid,catname,uid,username,orderid,opusername)
values(@moduleid,@catname,@uid,@username,@orderid,@opusername)
";
            SqlParameter[] sp = new SqlParameter[] 
            {
               new SqlParameter("@moduleid",moduleid),
               new SqlParameter("@catname",catname),
               new SqlParameter("@uid",uid),
               new SqlParameter("@username",username),
               new SqlParameter("@orderid",orderid),
               new SqlParameter("@opusername",UserHelper.GetLoginName)
            };
            DBHelper.Instance.ExeNonquery(sql, sp);
        }

        /// <summary>
        /// Updates name, order and operator of one category by catid. moduleid and uid are left
        /// unchanged.
        /// </summary>
        public static void UpdateNewsCategory(int catid, string catname,string orderid)
        {
            string sql = @"update  portal_newscategory set  catname=@catname, opusername=@opusername,
orderid=@orderid where catid=@catid
";
            SqlParameter[] sp = new SqlParameter[] 
            {
               new SqlParameter("@catid",catid),
                new SqlParameter("@catname",catname),
               new SqlParameter("@orderid",orderid),
               new SqlParameter("@opusername",UserHelper.GetLoginName)
            };
            DBHelper.Instance.ExeNonquery(sql, sp);

        }



        /// <summary>
        /// 插入信息
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="moduleid">栏目ID</param>
        /// <param name="intro">简介</param>
        /// <param name="contents">内容</param>
        /// <param name="uid">用户id</param>
        /// <param name="username">用户名称</param>
        /// <param name="titleimg">标题图片地址</param>
        /// <param name="adddate">添加日期</param>
        /// <param name="littletitle">简短标题</param>
        /// <param name="url">Url</param>
        /// <param name="catid">分类</param>
        public static void InsertNews(int moduleid, string title,string intro,string contents, 
            int uid, string username, string titleimg, string adddate,
            string pagestyle, string littletitle, string url, int catid)
		{
			// adddate is supplied by the caller as a string, not set by the database.
			string sql = @" insert into portal_news(title,moduleid,intro,contents,uid,username,titleimg,adddate,pagestyle,littletitle,url,catid)
      values(@title,@moduleid,@intro,@contents,@uid,@username,@titleimg,@adddate,@pagestyle,@littletitle,@url,@catid)";
			SqlParameter[]	sp =   
				{  new SqlParameter("@title",title),
                   new SqlParameter("@moduleid",moduleid),
				   new SqlParameter("@intro",intro),
				   new SqlParameter("@contents",contents),
				   new SqlParameter("@uid",uid),
				   new SqlParameter("@username",username),
				   new SqlParameter("@titleimg",titleimg),
                   new SqlParameter("@adddate",adddate),
                   new SqlParameter("@pagestyle",pagestyle),
                   new SqlParameter("@littletitle",littletitle),
                   new SqlParameter("@url",url),
                   new SqlParameter("@catid",catid)};
			
         
			DBHelper.Instance.ExeNonquery(sql, sp);
           
		}


        /// <summary>
        /// Overwrites every listed column by itemid. adddate is not in the SET list, so the
        /// original date is kept.
        /// </summary>
        public static void UpdateNews(int itemid, int moduleid, string title,string intro,string contents,
           
            int uid, string username, string titleimg,  string pagestyle, string littletitle, 
            string url, int catid)
        {
            string sql = @" update  portal_news set title=@title,moduleid=@moduleid,intro=@intro,
contents=@contents,uid=@uid,username=@username,titleimg=@titleimg,
pagestyle=@pagestyle,littletitle=@littletitle,url=@url,catid=@catid

where itemid=@itemid
     ";
            SqlParameter[] sp =   
				{  new SqlParameter("@title",title),
                new SqlParameter("@itemid",itemid),
                   new SqlParameter("@moduleid",moduleid),
				   new SqlParameter("@intro",intro),
				   new SqlParameter("@contents",contents),
				   new SqlParameter("@uid",uid),
				   new SqlParameter("@username",username),
				   new SqlParameter("@titleimg",titleimg),
                  
                   new SqlParameter("@pagestyle",pagestyle),
                   new SqlParameter("@littletitle",littletitle),
                   new SqlParameter("@url",url),
                   new SqlParameter("@catid",catid)};
             
      DBHelper.Instance.ExeNonquery(sql, sp);

        }


        /// <summary>
        /// Upsert in one batch, keyed on itemid. Passing an itemid with no row inserts a new item
        /// and returns SCOPE_IDENTITY(), the new itemid. An existing itemid is updated and echoed
        /// back. Both come back through ExeScalar as object.
        /// </summary>
        public static object InsertOrUpdateNews(string  title,string catid, string contents ,string style, string url,
            string titleimg, string littletitle, string intro ,string source ,string sourcelink ,string author,
            string comment ,string tags ,string toptype,int itemid,string moduleid,string uid,string username)
        {
            SqlParameter[] parlist = new SqlParameter[] 
            {
                new SqlParameter("@title",title),
                new SqlParameter("@catid",catid),
                new SqlParameter("@contents",contents),
                new SqlParameter("@style",style),
                new SqlParameter("@url",url),
                new SqlParameter("@titleimg",titleimg),
                new SqlParameter("@littletitle",littletitle),
                new SqlParameter("@intro",intro),
                new SqlParameter("@source",source),
                new SqlParameter("@sourcelink",sourcelink),
                new SqlParameter("@author",author),
                new SqlParameter("@comment",comment),
                new SqlParameter("@tags",tags),
                new SqlParameter("@toptype",toptype),
                new SqlParameter("@id",itemid),
                new SqlParameter("@moduleid",moduleid),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username)
                
            };
            // The update branch sets content fields only; uid, username and moduleid keep the
            // values from the original insert.
            string sql = @" 
            if(not exists(select * from portal_news where itemid=@id))
            begin
             insert into  portal_news(title,catid,contents,style,url,titleimg,littletitle,intro,source,sourcelink,author,comment,tags,toptype,uid,username,moduleid)
              values(@title,@catid,@contents,@style,@url,@titleimg,@littletitle,@intro,@source,@sourcelink,@author,@comment,@tags,@toptype,@uid,@username,@moduleid)  select SCOPE_IDENTITY() 
            end
            else
            begin
            update portal_news set title=@title,catid=@catid,contents=@contents,style=@style,url=@url,titleimg=@titleimg , littletitle=@littletitle,intro=@intro,source=@source,sourcelink=@sourcelink,author=@author,comment=@comment,tags=@tags,toptype=@toptype   where itemid=@id 
            select @id
            end
            ";
            return DBHelper.Instance.ExeScalar(sql,parlist);
        }

        /// <summary>
        /// Counts tag usage. The full-width semicolon is normalized to ";" before splitting, so
        /// "a；b;c" yields "a", "b", "c". Empty pieces such as the middle of "a;;b" are skipped.
        /// Tags are not trimmed, so " a" and "a" count separately. Each tag is one round trip: new
        /// tags start at counts=1 and existing ones get +1, so "a;a" adds 2 to "a".
        /// </summary>
        public static void InsertTag(string _tags)
        {
            string[] tags = _tags.Replace("；",";").Split(';');
            string sql = "";
            foreach (var tag in tags)
            {
                if (tag != "")
                {
                    sql =  @"
 if(not exists(select * from  portal_newstag where tagname=@tagname))
begin
insert into portal_newstag(tagname,counts)values(@tagname,1)
end 

else 
begin
 update portal_newstag set counts=counts+1 where tagname=@tagname
end
";
                    DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@tagname", tag) });
                }
               
            }
        
        
        
        }


        /// <summary>
        /// 插入新闻多页
        /// </summary>
        /// <param name="newsid">信息Id</param>
        /// <param name="pageindex">当前页</param>
        /// <param name="pagecontents">当前内容</param>
        /// <param name="pagetitle">标题</param>
        /// <param name="pagestyle">样式</param>
        public static void InsertOrUpdateNewsPaged(string newsid,string pageindex,string pagecontents,string pagetitle,string pagestyle)
        {
            SqlParameter[] parlist = new SqlParameter[] 
            {
                new SqlParameter("@newsid",newsid),
                new SqlParameter("@pageindex",pageindex),
                new SqlParameter("@pagecontents",pagecontents),
                new SqlParameter("@pagetitle",pagetitle),
                new SqlParameter("@pagestyle",pagestyle)
            };
            string sql = @"

        if(not exists(select * from portal_newspages where  newsid=@newsid and pageindex=@pageindex))
        begin
           insert into portal_newspages(newsid,pageindex,pagecontents,pagetitle,pagestyle) values(@newsid,@pageindex,@pagecontents,@pagetitle,@pagestyle) ; 
        end
        else
        begin
           update portal_newspages set pageindex=pageindex+1 where newsid=@newsid and pageindex>=@pageindex 
           insert into portal_newspages(newsid,pageindex,pagecontents,pagetitle,pagestyle) values(@newsid,@pageindex,@pagecontents,@pagetitle,@pagestyle) ; 
        end
        ";
            DBHelper.Instance.ExeNonquery(sql, parlist);
 
        }

        /// <summary>
        /// Same check as InsertOrUpdateNewsPaged, but an existing page at that index is overwritten
        /// in place instead of shifting later pages.
        /// </summary>
        public static void JumpNewsPaged(string newsid, string pageindex, string pagecontents, string pagetitle, string pagestyle)
        {
            SqlParameter[] parlist = new SqlParameter[] 
            {
                new SqlParameter("@newsid",newsid),
                new SqlParameter("@pageindex",pageindex),
                new SqlParameter("@pagecontents",pagecontents),
                new SqlParameter("@pagetitle",pagetitle),
                new SqlParameter("@pagestyle",pagestyle)
            };
            string sql = @"

        if(not exists(select * from portal_newspages where  newsid=@newsid and pageindex=@pageindex))
        begin
           insert into portal_newspages(newsid,pageindex,pagecontents,pagetitle,pagestyle) values(@newsid,@pageindex,@pagecontents,@pagetitle,@pagestyle) ; 
        end
        else
            begin
               update portal_newspages set pagecontents=@pagecontents, pagetitle=@pagetitle,pagestyle=@pagestyle where newsid=@newsid and pageindex=@pageindex 
             end
        ";
            DBHelper.Instance.ExeNonquery(sql, parlist);
        }
        /// <summary>
        /// Hard delete. Page rows are removed before the item row in the same batch.
        /// </summary>
        public static void DeleteNews(int id)
        {
            string sql =@" delete from portal_newspages where newsid="+id+@"  
                          delete from portal_news where itemid=" + id;

            DBHelper.Instance.ExeNonquery(sql);
        }
        /// <summary>
        /// Removes one page and renumbers the rest so indexes stay contiguous.
        /// </summary>
        public static void DeleteNewsPaged(int id, int pageindex)
        {
            string sql = "";
            string pagecontents = "";
            // Page 1 is portal_news.contents, so it is deleted by promoting page 2. Its contents
            // are copied into portal_news, its row is dropped, and every remaining page moves down
            // by one (3,4 become 2,3). Only page 2's contents are carried over, not its title or
            // style.
            if (pageindex == 1)
            {
                pagecontents = DBHelper.Instance.ExeScalar(" select pagecontents from portal_newspages where newsid=" + id + " and pageindex=2").ToString();

                sql = " update portal_news set contents=@pagecontents"
                    + @" where itemid=" + id
                    + @";  delete from portal_newspages where newsid=" + id + " and pageindex=2" +
                          @";  update portal_newspages set  pageIndex=pageIndex-1 where newsid=" + id
                    ;
            }
            else
            {
                // For pageindex N above 1, the row is deleted and only pages after N move down:
                // deleting 3 of 2,3,4 turns 4 into 3.
                sql = @"  delete from portal_newspages where newsid=" + id + " and pageindex=" + pageindex
                   + @" ; update portal_newspages set  pageIndex=pageIndex-1 where newsid=" + id
                   + @"  and pageindex>" + pageindex;
            }
            // @pagecontents is sent in both branches; the SQL built in the else branch does not
            // use it and it is left as "".
            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@pagecontents", pagecontents) });
        
        }

        public static DataSet GetNews(int id)
        {
            string sql = "select * from portal_news where itemid=" + id;
            return DBHelper.Instance.ExeDataSet(sql);
        
        }
        /// <summary>
        /// Adds 1 because page 1 is held in portal_news rather than portal_newspages: two page rows
        /// mean three pages.
        /// </summary>
        public static int GetNewsPageCount(int id)
        {
            string sql = @"    select count(*) from portal_newspages where newsid=" + id;

            int count = int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());


            return count + 1;
        }
        /// <summary>
        /// Returns the portal_newspages row for a page index of 2 or more; page 1 is not stored
        /// here.
        /// </summary>
        public static DataSet GetNewsPaged(int id, int pageindex)
        {
            string sql = "select * from portal_newspages where newsid=" + id + @" and pageindex=" + pageindex;
            return DBHelper.Instance.ExeDataSet(sql);

        }

        /// <summary>
        /// 还原字体样式
        /// </summary>
        public static void RestoreFontStyle(CheckBox bold, CheckBox italic, CheckBox underline,
            DropDownList color, TextBox size, string style)
        {
            if (style != "" && style != null)
            {

                if (style.Contains("bold"))
                {
                    bold.Checked = true;
                }
                if (style.Contains("italic"))
                {
                    italic.Checked = true;
                }
                if (style.Contains("underline"))
                {
                    underline.Checked = true;
                }
                // Takes the 7 characters after "color:", e.g. "color:#ff0000;" gives "#ff0000".
                // The empty catch swallows a value missing from the dropdown (FindByValue returns
                // null) or a string too short for Substring, leaving the selection as it was.
                if (style.Contains("color:"))
                {
                    try
                    {
                        int begin = style.IndexOf("color:");

                        string colorvalue = style.Substring(begin + 6, 7);

                        color.Items.FindByValue(colorvalue).Selected = true;
                    }
                    catch
                    {
                    }
                }
                if (style.Contains("font-size:"))
                {
                    try
                    {
                        // The size is the text between "font-size:" and the first "px", e.g. "
                        // font-size:14px;" gives "14". A bad pair of positions makes Substring
                        // throw, which the catch ignores.
                        int begin = style.IndexOf("font-size:") + 10;

                        int end = style.IndexOf("px");

                        int length = end - begin;

                        string sizevalue = style.Substring(begin, length);

                        size.Text = sizevalue;

                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// 设置字体样式
        /// </summary>
        public static string FontStyle(CheckBox bold, CheckBox italic, CheckBox underline,
            DropDownList color, TextBox size)
        {
            string style = " style=\"";
            if (bold.Checked)
            {
                style = style + "  font-weight:bold;";
            }
            if (italic.Checked)
            {
                style = style + " font-style:italic;";
            }
            if (underline.Checked)
            {
                style = style + " text-decoration:underline;";
            }
            if (size.Text != "")
            {
                style = style + " font-size:" + size.Text.Trim() + "px;";
            }
            // "#ffffff" is treated as the default and is left out, so restoring a style with that
            // color leaves the dropdown as it was.
            if (color.SelectedItem.Value != "#ffffff")
            {
                style = style + " color:" + color.SelectedItem.Value + ";";
            }
            style = style + "\"";
            // Only matches when no rule was added, so an unstyled selection yields "" instead of
            // an empty attribute.
            if (style == " style=\"\"")
            {
                style = "";
            }
            return style;
        }

    }
}
