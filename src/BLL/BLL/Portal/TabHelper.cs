/*
 * Business logic for portal tabs (pages), their security entries, module definitions and modules.
 * Most reads fetch a whole table or view through Helper.GetCache under a fixed key (portal_tabs,
 * portal_tabsecurity, portal_moduledefinitions, v_modules) and then narrow it in memory with
 * DataView.RowFilter, so a lookup by id needs no further query. Most write methods run their SQL
 * through DBHelper.Instance and then remove the matching key from HttpContext.Current.Cache, so
 * they need a live HTTP context. Right is the only instance method; it fills six public name
 * arrays from the cached security rows of one tab. GetNav builds the top navigation HTML from the
 * istop tabs, with one GetUrl call per tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.Caching;

namespace Portal.BLL
{
    /// <summary>
    /// 页 助手类
    /// </summary>
    public class TabHelper
    {
        /// <summary>
        /// Filled by Right. Rows whose attribute is group go to the role arrays and all other rows
        /// to the user arrays, split by roletype: 0 read, 1 write, 2 design. All six arrays are
        /// null until Right has run.
        /// </summary>
        public string[] _readRoles;
        public string[] _writeRoles;
        public string[] _designRoles;
        public string[] _readUsers;
        public string[] _writeUsers;
        public string[] _designUsers;

        /// <summary>
        /// 页权限构造
        /// </summary>
        /// <param name="tabid"></param>
        /// <param name="sectype"></param>
        public void Right(int tabid, string sectype)
        {
            ArrayList readRoles = new ArrayList();
            ArrayList writeRoles = new ArrayList();
            ArrayList designRoles = new ArrayList();
            ArrayList readUsers = new ArrayList();
            ArrayList writeUsers = new ArrayList();
            ArrayList designUsers = new ArrayList();

            DataView dv = new DataView();
            dv = TabHelper.GetTabSecurityRoles(tabid, sectype);
            string roletype, name;
            // Each row is routed by roletype, so a row whose roletype is not 0, 1 or 2 lands in no
            // array. For example, attribute group, roletype 1 and name Editors ends up as editors
            // in _writeRoles.
            foreach (DataRowView drv in dv)
            {
                roletype = drv["roletype"].ToString();
                // Because names are lower-cased here, the arrays hold only lower-case names,
                // whatever case the table stores.
                name = drv["name"].ToString().ToLower(); //小写

                if (drv["attribute"].ToString() == "group")
                {
                    // roletype is compared as text, so the column's value must print exactly as 0,
                    // 1 or 2 to be counted.
                    if (roletype == "0") readRoles.Add(name);
                    if (roletype == "1") writeRoles.Add(name);
                    if (roletype == "2") designRoles.Add(name);
                }
                else
                {
                    if (roletype == "0") readUsers.Add(name);
                    if (roletype == "1") writeUsers.Add(name);
                    if (roletype == "2") designUsers.Add(name);
                }
            }

            // ToArray(typeof(String)) builds a real string[] that the cast accepts. An empty list
            // gives an empty array, so after Right none of the six fields is null.
            _readRoles = (string[])readRoles.ToArray(typeof(String));
            _writeRoles = (string[])writeRoles.ToArray(typeof(String));
            _designRoles = (string[])designRoles.ToArray(typeof(String));
            _readUsers = (string[])readUsers.ToArray(typeof(String));
            _writeUsers = (string[])writeUsers.ToArray(typeof(String));
            _designUsers = (string[])designUsers.ToArray(typeof(String));
        }

        /// <summary>
        /// 得到所有的页权限
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllTabSecurity()
        {
            string sql = "select * from portal_tabsecurity  ";
            // The whole security table is cached under portal_tabsecurity, and DeleteTab removes
            // that key.
            return (DataSet)Helper.GetCache("portal_tabsecurity", sql);
        }

        /// <summary>
        /// 获取某页的某个权限信息
        /// </summary>
        /// <param name="tabid">tabd</param>
        /// <param name="sectype">权限类型</param>
        /// <returns></returns>
        public static DataView GetTabSecurityRoles(int tabid, string sectype)
        {
            DataSet ds = GetAllTabSecurity();
            DataView dv = new DataView(ds.Tables[0]);
            // A new DataView is built over the cached table instead of using its DefaultView, so
            // each caller gets its own filter. For example, tabid 4 and sectype view give the
            // filter tabid='4' and sectype='view'.
            dv.RowFilter = " tabid='" + tabid + "' and sectype='" + sectype + "' ";
            return dv;
        }
        /// <summary>
        /// 树结构专用返回对应权限
        /// </summary>
        /// <param name="tabid"></param>
        /// <param name="sectype"></param>
        /// <returns></returns>
        public static DataView GetTabSecurityRolesTree(int tabid, string sectype)
        {
            // Unlike GetTabSecurityRoles, this method reads straight from the database and fetches
            // only rows whose sectype is tree. The RowFilter then keeps rows whose sectype also
            // equals the argument, so any sectype other than tree gives an empty view.
            string sql = " select * from portal_tabsecurity where tabid=" + tabid + " and sectype='tree' ";
            DataView dv = new DataView(DBHelper.Instance.ExeDataSet(sql).Tables[0]);            
            dv.RowFilter = " sectype='" + sectype + "' ";
            return dv;
        }

        /// <summary>
        /// 得到默认页
        /// </summary>
        /// <returns></returns>
        public static int GetDefaultTab()
        {
            int tabid = 0;

            // The default tab is the first row of portal_tabs in taborder ascending order, as
            // sorted by GetAllTabs. With no tabs the result stays 0.
            DataView tabs = new DataView(TabHelper.GetAllTabs().Tables[0]);

            if (tabs.Count > 0)
            {
                DataRowView drv = tabs[0];

                tabid = int.Parse(drv["tabid"].ToString());

            }
            return tabid;
        }

        /// <summary>
        /// 根据页id得到该行
        /// </summary>
        /// <param name="tabid">页id</param>
        /// <returns></returns>
        public static DataView GetTabsById(int tabid)
        {
            DataSet ds = GetAllTabs();

            DataView dv = new DataView(ds.Tables[0]);
            // Gives an empty view when no tab has this id.
            dv.RowFilter = "tabid=" + tabid;
            return dv;
        }


        /// <summary>
        /// 得到栏目,要求istop=true
        /// </summary>
        /// <returns></returns>
        public static DataView GetTopTabs()
        {
            DataView dv = new DataView(GetAllTabs().Tables[0]);
            // Keeps the tabs flagged for the top menu. They stay in the taborder order of
            // GetAllTabs, which becomes the menu order.
            dv.RowFilter = " istop=1 ";
            return dv;
        }

        /// <summary>
        /// 得到导航
        /// </summary>
        /// <returns></returns>
        public static string GetNav()
        {
            // The tabid is taken from the query string as text and later compared with each row's
            // tabid text, so a value of 04 would not match tab 4.
            string tabid = "0";  //取当前标签
            string currentUrl = "";  //当前地址
            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Request.QueryString["tabid"] != null)
                {
                    tabid = HttpContext.Current.Request.QueryString["tabid"];
                }
                else
                {
                }

                //小写
                currentUrl = HttpContext.Current.Request.CurrentExecutionFilePath.ToLower();
            }

            // Any path that contains homepage becomes /portal, and any that contains forums
            // becomes forums.aspx. This lets those pages match a tab whose url is exactly that
            // value. The forums check runs second, so it wins if both words appear.
            if (currentUrl.Contains("homepage"))
            {
                currentUrl = "/portal";
            }
            if (currentUrl.Contains("forums"))
            {
                currentUrl = "forums.aspx";
            }



            // Per-row flags that mark the home or forum tab as current. They are reset at the end
            // of each pass.
            bool indexpage = false;
            bool forum = false;  
             
            StringBuilder sb = new StringBuilder();
            DataView dv = GetTopTabs();




            foreach (DataRowView drv in dv)
            {
                string id = drv["tabid"].ToString();
                string intro = "menu";
                string tabname = drv["tabname"].ToString();
                string url = drv["url"].ToString();
                string target = drv["target"].ToString();
                string istop = drv["istop"].ToString();
                string accessroles = drv["accessroles"].ToString();
                string rewritename = drv["rewritename"].ToString();
                string newtabid = drv["newtabid"].ToString();

                // Matching by url applies only to the two mapped values; all other pages are
                // matched by tabid alone. For example, the path /x/homepage.aspx becomes /portal,
                // so the tab whose url is /portal gets the class current.
                if (currentUrl == url)
                {
                    if (currentUrl == "/portal")
                    {
                        indexpage = true;
                    }
                    if (currentUrl == "forums.aspx")
                    {
                        forum = true;
                    }

                }



                // Both branches append through GetUrl and differ only in the css value, current or
                // menu.
                if (tabid == id || indexpage || forum)
                {
                    intro = "current";
                    sb.Append(GetUrl(url, target, intro, tabname, id, rewritename, newtabid));//当前页处理

                }
                else
                    sb.Append(GetUrl(url, target, intro, tabname, id, rewritename, newtabid));

                // Reset here so that a match on one row does not mark the following rows as
                // current.
                indexpage = false; //站点首页标识
                forum = false; //论坛标识
            }


            return sb.ToString();
        }

        /// <summary>
        /// 获得Url地址
        /// </summary>
        /// <param name="url">当前Url</param>
        /// <param name="target">target</param>
        /// <param name="css">css样式</param>
        /// <param name="tabname">tabname</param>
        /// <param name="tabid">tabid</param>
        /// <param name="rewritename">伪静态</param>
        /// <param name="newtabid">newtabid</param>
        /// <returns></returns>
        public static string GetUrl(string url, string target, string css, string tabname, string tabid, string rewritename, string newtabid)
        {
            // The link target falls back in this order: an explicit url, then rewritename, then
            // default.aspx?tabid=. For example, an empty url and empty rewritename with tabid 7
            // give href='default.aspx?tabid=7'.
            if (string.IsNullOrEmpty(url))    //如果url为空 就走默认页面
            {
                if (!string.IsNullOrEmpty(rewritename))
                {
                    return "<li><a href='" + rewritename + "'  target='" + target + "'  class='" + css + "'><span>" + tabname + "</span></a>  </li> ";
                }
                else
                {
                    return "<li><a href='default.aspx?tabid=" + tabid + "'  target='" + target + "'  class='" + css + "'><span>" + tabname + "</span></a>  </li> ";
                }
            }
            else
            {
                return "<li><a href='" + url + "'  target='" + target + "'   class='" + css + "'><span>" + tabname + "</span></a>    </li> ";
            }
        }

        /// <summary>
        /// 得到NAV
        /// </summary>
        /// <returns></returns>
        public static string GetNavFromCache()
        {
            // Simply calls GetNav, so the HTML is rebuilt on each call; only the tab rows
            // underneath come through the portal_tabs cache.
            return GetNav();
        }

        /// <summary>
        /// 得到所有页
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllTabs()
        {
            string sql = "select * from Portal_Tabs order by taborder asc ";

            // Cached under portal_tabs. GetDefaultTab depends on the taborder ascending order.
            return (DataSet)Helper.GetCache("portal_tabs", sql);

        }

        /// <summary>
        /// 删除页面
        /// </summary>
        /// <param name="tabid"></param>
        public static void DeleteTab(int tabid)
        {
            // The tab delete and the delete of its modules are sent as one batch through a single
            // ExeNonquery.
            string sql = " delete  from portal_tabs where tabid=" + tabid + ";";
            //删除同时也删除该页面下的模块
            sql = sql + " delete from portal_modules where tabid=" + tabid + ";";
            DBHelper.Instance.ExeNonquery(sql);

            // Removes four cache keys, including v_modules because the tab's modules were deleted.
            // The SQL does not delete the tab's security rows; only their cache entry is dropped.
            HttpContext.Current.Cache.Remove("portal_tabs");
            HttpContext.Current.Cache.Remove("portal_tabsecurity");
            HttpContext.Current.Cache.Remove("v_modules");
            HttpContext.Current.Cache.Remove("v_tab");
        }

        /// <summary>
        /// 更新页面
        /// </summary>
        /// <param name="tabid"></param>
        /// <param name="tabname"></param>
        /// <param name="accessroles"></param>
        /// <param name="taborder"></param>
        /// <param name="istop"></param>
        /// <param name="url"></param>
        /// <param name="target"></param>
        /// <param name="rewritename"></param>
        public static void UpdateTab(int tabid, string tabname,
             string accessroles, float taborder, int istop, string url, string target,
             string rewritename, string newtabid)
        {
            // This method removes no cache key after the update.
            string sql = @"      
   update portal_tabs set 
   tabname=@tabname,
   accessroles=@accessroles,
   taborder=@taborder,
   istop=@istop,
   url=@url,
   target=@target,rewritename=@rewritename , newtabid=@newtabid 
   where tabid=@tabid; 
";
            SqlParameter[] ps =
           {  
                    new SqlParameter("@tabid",tabid),  
                    new SqlParameter("@tabname",tabname),
                    new SqlParameter("@accessroles",accessroles),
                    new SqlParameter("@taborder",taborder) ,
                    new SqlParameter("@istop",istop) ,
                    new SqlParameter("@url",url) ,
                    new SqlParameter("@target",target),
                    new SqlParameter("@rewritename",rewritename),
                    new SqlParameter("@newtabid",newtabid)

           };
            DBHelper.Instance.ExeNonquery(sql, ps);
        }

        /// <summary>
        /// 插入页面
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="accessroles"></param>
        /// <param name="taborder"></param>
        /// <param name="istop"></param>
        /// <param name="url"></param>
        /// <param name="target"></param>
        /// <param name="rewritename"></param> 
        /// <returns></returns>
        public static object InsertTab(string tabname, string accessroles, float taborder,
            int istop, string url, string target, string rewritename, string newtabid)
        {
            // The batch ends with select scope_identity(), so ExeScalar returns the new tabid. SQL
            // Server returns it as a numeric value, which arrives boxed in object rather than as
            // an int. No cache key is removed here.
            string sql = @"      
      insert into portal_tabs (tabname,accessroles,taborder,istop,url,target,rewritename,newtabid) 
     values(@tabname,@accessroles,@taborder,@istop,@url,@target,@rewritename,@newtabid) 
    select scope_identity()
    ";
            SqlParameter[] ps =
            {  
                    new SqlParameter("@tabname",tabname),  
                    new SqlParameter("@accessroles",accessroles),
                    new SqlParameter("@taborder",taborder) ,
                    new SqlParameter("@istop",istop) ,
                    new SqlParameter("@url",url) ,
                    new SqlParameter("@target",target),
                    new SqlParameter("@rewritename",rewritename),
                    new SqlParameter("@newtabid",newtabid)

            };

            return DBHelper.Instance.ExeScalar(sql, ps);
        }

        /// <summary>
        /// 得到模块定义
        /// </summary>
        /// <returns></returns>
        public static DataSet GetModuleDefinition()
        {
            string sql = " select *  from portal_moduledefinitions order by moduledefid asc ";
            // Cached under portal_moduledefinitions. Each of the three definition write methods
            // below removes this key after its SQL runs.
            return (DataSet)Helper.GetCache("portal_moduledefinitions", sql);
        }


        /// <summary>
        /// 删除模块定义
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteModuleDefinition(int id)
        {
            // Deletes by the id column, not by moduledefid.
            string sql = " delete  from portal_moduledefinitions where id=" + id;
            DBHelper.Instance.ExeNonquery(sql);

            HttpContext.Current.Cache.Remove("portal_moduledefinitions");
        }


        /// <summary>
        /// 更新模块定义
        /// </summary>
        /// <param name="id"></param>
        /// <param name="moduledefid"></param>
        /// <param name="friendlyname"></param>
        /// <param name="sourcefile"></param>
        /// <param name="intro"></param>
        /// <param name="cachetime"></param>
        public static void UpdateModuleDefinition(int id, int moduledefid, string friendlyname, string sourcefile,
            string intro, int cachetime)
        {
            // The row is found by id, so this statement can also change moduledefid itself.
            string sql = @"
      
   update portal_moduledefinitions set 
moduledefid=@moduledefid, 
friendlyname=@friendlyname,
sourcefile=@sourcefile,
intro=@intro,
cachetime=@cachetime where id=@id;
 
";
            SqlParameter[] ps =
            {  
                    new SqlParameter("@id",id),  
                    new SqlParameter("@moduledefid",moduledefid),
                    new SqlParameter("@friendlyname",friendlyname),
                    new SqlParameter("@sourcefile",sourcefile) ,
                    new SqlParameter("@intro",intro) ,
                    new SqlParameter("@cachetime",cachetime) 
            };

            DBHelper.Instance.ExeNonquery(sql, ps);
            HttpContext.Current.Cache.Remove("portal_moduledefinitions");
        }
        /// <summary>
        /// 插入模块定义
        /// </summary>
        /// <param name="moduledefid"></param>
        /// <param name="friendlyname"></param>
        /// <param name="sourcefile"></param>
        /// <param name="intro"></param>
        /// <param name="cachetime"></param>
        public static void InsertModuleDefinition(int moduledefid, string friendlyname, string sourcefile, string intro, int cachetime)
        {
            string sql = @"
            insert into portal_moduledefinitions (moduledefid,friendlyname,sourcefile,intro,cachetime) values(@moduledefid,@friendlyname,@sourcefile,@intro,@cachetime) 
           ";
            SqlParameter[] ps =
            {  
                    new SqlParameter("@moduledefid",moduledefid),  
                    new SqlParameter("@friendlyname",friendlyname),
                    new SqlParameter("@sourcefile",sourcefile),
                    new SqlParameter("@intro",intro) ,
                    new SqlParameter("@cachetime",cachetime) 
            };
            DBHelper.Instance.ExeNonquery(sql, ps);
            HttpContext.Current.Cache.Remove("portal_moduledefinitions");
        }

        /// <summary>
        /// 根据pageid moduleid得到它的模块信息
        /// </summary>
        /// <param name="tabid"></param>
        /// <param name="mid"></param>
        /// <returns></returns>
        public static DataView GetModulesByTabidAndMid(int tabid, int mid)
        {
            // Both conditions must hold, so an empty view means the module is not on that tab.
            DataView dv = new DataView(GetAllModules().Tables[0]);
            dv.RowFilter = "  tabid=" + tabid + " and moduleid=" + mid;
            return dv;
        }

        /// <summary>
        /// 根据模块id得到模块数据行
        /// </summary>
        /// <param name="moduleid"></param>
        /// <returns></returns>
        public static DataView GetModulesById(int moduleid)
        {
            // Filters the cached v_modules data; an unknown moduleid gives an empty view.
            DataView dv = new DataView(GetAllModules().Tables[0]);
            dv.RowFilter = "moduleid=" + moduleid;
            return dv;
        }

        /// <summary>
        /// 得到模块
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllModules()
        {
            // Sorted by tabid, panelname and moduleorder. The filtered views built on this table
            // keep that order, so the modules within one panel come out by moduleorder.
            string sql = "   select * from v_modules  order by tabid asc, panelname asc,moduleorder asc    ";
            return (DataSet)Helper.GetCache("v_modules", sql);

        }


        /// <summary>
        /// 返回模块最大的moduleorder
        /// </summary>
        /// <returns></returns>
        public static int GetMaxModuleOrder()
        {
            // Reads the table directly, not the cache. MAX over an empty table gives NULL, which
            // arrives as DBNull and is turned into 0.
            string sql = " SELECT     MAX(moduleorder)  FROM         portal_modules ";
            object obj = DBHelper.Instance.ExeScalar(sql);
            if (obj == null || obj == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
        /// <summary>
        /// 根据panel和pageid 得到模块集合
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="tabid"></param>
        /// <returns></returns>
        public static DataView GetModules(string panel, int tabid)
        {
            DataView dv = new DataView(GetAllModules().Tables[0]);
            // The panel name is placed between single quotes in the filter. A tab with no modules
            // in that panel gives an empty view.
            dv.RowFilter = "tabid=" + tabid + " and panelname='" + panel + "'";
            return dv;
        }


        /// <summary>
        /// 根据模块ID删除模块数据
        /// </summary>
        /// <param name="moduleId"></param>
        public static void DeleteModule(string moduleId)
        {
            string sql = " delete from  portal_modules  where moduleid=@moduleid";
            SqlParameter[] ps =
            {
                    new SqlParameter("@moduleid",(object)moduleId ?? DBNull.Value)
            };
            DBHelper.Instance.ExeNonquery(sql, ps);
            // Only the v_modules key is removed, because every module lookup here filters that one
            // cached view.
            HttpContext.Current.Cache.Remove("v_modules");
        }


        /// <summary>
        /// //根据标签ID得到模块
        /// </summary>
        /// <param name="tabId">tabID</param>
        /// <returns></returns>
        public static DataView GetModulesByTabId(int tabId)
        {
            // Gives all modules of the tab, across all panels, in the sort order of GetAllModules.
            DataView dv = new DataView(GetAllModules().Tables[0]);
            dv.RowFilter = "tabid=" + tabId;
            return dv;
        }

        /// <summary>
        /// 更新模块
        /// </summary>
        /// <param name="moduleId"></param>
        public static void UpdateModule(int moduleId, string modulename, string editroles,
            int moduledefid, string panelname, int cachetimeout, int moduleorder, int tabid,
            int width, int height, string cssclass, int showhand)
        {
            SqlParameter[] ps =
            {  
                    new SqlParameter("@modulename",modulename),  
                    new SqlParameter("@editroles",editroles),
                    new SqlParameter("@moduledefid",moduledefid),
                    new SqlParameter("@panelname",panelname) ,
                    new SqlParameter("@cachetimeout",cachetimeout),
                    new SqlParameter("@moduleorder",moduleorder),
                    new SqlParameter("@tabid",tabid),
                    new SqlParameter("@width",width),
                    new SqlParameter("@height",height),
                    new SqlParameter("@cssclass",cssclass),
                    new SqlParameter("@showhand",showhand),
                    new SqlParameter("@moduleId",moduleId)

            };
            string sql = @"
update portal_modules set
modulename=@modulename,
editroles=@editroles,
moduledefid=@moduledefid,
panelname=@panelname,
cachetimeout=@cachetimeout,
moduleorder=@moduleorder,
tabid=@tabid,
width=@width,
height=@height,
cssclass=@cssclass,
showhand=@showhand
where moduleid=@moduleid
";
            DBHelper.Instance.ExeNonquery(sql, ps);
            // Dropped after the update so that GetAllModules is not given the same cached view key
            // for the changed module.
            HttpContext.Current.Cache.Remove("v_modules");
        }

        ///<summary>
        /// 插入模块
        /// </summary>
        public static void InsertModule(string modulename, string editroles, int moduledefid, string panelname, int cachetimeout, int moduleorder,
            int tabid, int width, int height, string cssclass, int showhand)
        {
            SqlParameter[] ps =
            {  
                    new SqlParameter("@modulename",modulename),  
                    new SqlParameter("@editroles",editroles),
                    new SqlParameter("@moduledefid",moduledefid),
                    new SqlParameter("@panelname",panelname) ,
                    new SqlParameter("@cachetimeout",cachetimeout),
                    new SqlParameter("@moduleorder",moduleorder),
                    new SqlParameter("@tabid",tabid),
                    new SqlParameter("@width",width),
                    new SqlParameter("@height",height),
                    new SqlParameter("@cssclass",cssclass),
                    new SqlParameter("@showhand",showhand)
            };
            string sql = @"insert into portal_modules(modulename,editroles,moduledefid,panelname,cachetimeout,moduleorder,tabid,width,height,cssclass,showhand)
                                                   values( @modulename,@editroles,@moduledefid,@panelname,@cachetimeout,@moduleorder,@tabid,@width,@height,@cssclass,@showhand )
          ";
            // moduleorder is stored as passed in. GetMaxModuleOrder returns the current highest
            // value, which a caller can use to place a module after all the others.
            DBHelper.Instance.ExeNonquery(sql, ps);
            HttpContext.Current.Cache.Remove("v_modules");
        }


    }
}
