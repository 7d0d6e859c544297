/*
 * Provides the data and image functions of a photo module: photo categories, photo rows, group and
 * previous/next lookups, and JPEG thumbnail resizing. Category and list reads are cached through
 * Helper.GetCache under keys built from a prefix and the filter values, using thread-static
 * cacheKey and sql fields. Other reads query DBHelper.Instance directly. Inserts, updates and
 * deletes call the matching Refresh method after writing, so the cached key they name is dropped.
 * Public listings show only rows with istop=1 and ispass=1.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;

namespace Portal.BLL
{
    public class PhotoHelper
    {
        /// <summary>
        /// Prefix for category cache keys, e.g. moduleid 2 and uid -1 give
        /// "cache_photo_category__moduleid_2_uid_-1".
        /// </summary>
        private static string Cache_Photo_Category = "cache_photo_category_";
        /// <summary>
        /// Prefix for list cache keys, e.g. "cache_photo_list__catid_4_uid_-1".
        /// </summary>
        private static string Cache_Photo_List = "cache_photo_list_";
        /// <summary>
        /// Each thread gets its own cacheKey and sql. Both are assigned before every read, so the
        /// initializer value is never relied on.
        /// </summary>
        [System.ThreadStatic]
        private static string cacheKey = "";
        [System.ThreadStatic]
        private static string sql = "";
        public static void RefreshPhotoCat()
        {
           
            Helper.Refresh(Cache_Photo_Category);
        }
        public static void RefreshPhotoCat(int mid)
        {
            Helper.Refresh(Cache_Photo_Category + "_moduleid_" + mid);
        }
        public static void RefreshPhotoList()
        {
            Helper.Refresh(Cache_Photo_List + "_catid_");
        }
        public static void RefreshPhotoList(int catid)
        {
            Helper.Refresh(Cache_Photo_List + "_catid_" + catid);
        }
        public static DataSet GetPhotoCategory(int moduleid, int uid)
        {
            // uid is part of the key, so per-user and all-user (-1) category lists are cached
            // apart.
            cacheKey = Cache_Photo_Category + "_moduleid_" + moduleid + "_uid_" + uid;

            if (uid == -1)
            {
                sql = " select * from portal_photocategory where moduleid=" + moduleid + " order by orderid asc, catid asc  ";
            }
            else
            {
                sql = " select * from portal_photocategory where moduleid=" + moduleid + " and uid=" + uid + @" order by orderid asc, catid asc  ";
            }

            return Helper.GetCache(cacheKey, sql) as DataSet;

        }

        /// <summary>
        /// Cached list of a category's photos, limited to istop=1 and ispass=1 and ordered newest
        /// itemid first.
        /// </summary>
        public static DataSet GetPhotoListByCatid(int catid, int uid)
        {

            cacheKey = Cache_Photo_List + "_catid_" + catid + "_uid_" + uid;
            if (uid == -1)
            {
                sql = "select groupid, itemid,title,createdate,thumpath,username,catid,ispass,istop from portal_photoes where istop=1 and ispass=1 and   catid=" + catid + @"   order by itemid desc";
            }
            else
            {
                sql = @"select groupid,itemid,title,createdate,thumpath,username,catid,ispass,istop from portal_photoes where istop=1 and ispass=1 and   catid=" + catid + @"  and uid=" + uid + @"  order by itemid desc";
            }

            return Helper.GetCache(cacheKey, sql) as DataSet;

        }


        /// <summary>
        /// 根据指定的大小改变二进制数据流图片的格式
        /// </summary>
        /// <param name="imageFile">二进制图片流</param>
        /// <param name="targetSize">指定大小</param>
        /// <returns>改变后的二进制图片流</returns>
        public static byte[] ResizeImageFile(byte[] imageFile, int targetSize)
        {
            using (System.Drawing.Image oldImage = System.Drawing.Image.FromStream(new MemoryStream(imageFile)))
            {
                Size newSize = CalculateDimensions(oldImage.Size, targetSize);

                using (Bitmap newImage = new Bitmap(newSize.Width, newSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    using (Graphics canvas = Graphics.FromImage(newImage))
                    {
                        canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        canvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        canvas.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        // Draws the whole source into a rectangle of the new size at the origin.
                        // The bicubic and high-quality settings above apply to this resampling.
                        canvas.DrawImage(oldImage, new Rectangle(new Point(0, 0), newSize));
                        MemoryStream m = new MemoryStream();
                        newImage.Save(m, System.Drawing.Imaging.ImageFormat.Jpeg);
                        return m.ToArray();
                    }
                }
            }
        }
        /// <summary>
        /// Portrait images fix height to targetSize; landscape and square images fix width. For
        /// 800x600 with target 200, width becomes 200 and height (int)(600*0.25)=150. For 600x800,
        /// width is 150 and height 200. Fractions are truncated by the int cast.
        /// </summary>
        private static Size CalculateDimensions(Size oldSize, int targetSize)
        {
            Size newSize = new Size();
            if (oldSize.Height > oldSize.Width)
            {
                newSize.Width = (int)(oldSize.Width * ((float)targetSize / (float)oldSize.Height));
                newSize.Height = targetSize;
            }
            else
            {
                newSize.Width = targetSize;
                newSize.Height = (int)(oldSize.Height * ((float)targetSize / (float)oldSize.Width));
            }
            return newSize;
        }


        /// <summary>
        /// Returns every approved photo sharing a groupid with the given item, including the item
        /// itself, with istop=1 rows first.
        /// </summary>
        public static DataSet GetGroupPhoto(int itemid)
        {
            return DBHelper.Instance.ExeDataSet(" select  * from portal_photoes  where groupid in (select groupid from portal_photoes where itemid=" + itemid + ") and ispass=1 order by istop desc");
 

        }

        /// <summary>
        /// A catid that does not parse becomes 0. The batch returns the next photo first (smallest
        /// larger itemid) and then the previous one (largest smaller itemid), both limited to the
        /// same category, istop=1 and ispass=1. Either result is empty at the end of the range.
        /// </summary>
        public static DataSet GetPreNextPhoto(int itemid, string catid)
        {
            int catidValue;
            int.TryParse(catid, out catidValue);
            string presql = "  select * from v_photoes where itemid in (select max(itemid) from v_photoes  where itemid<" + itemid + " and istop=1 and  ispass=1 and catid=" + catidValue + ")";
            string nextsql = "  select * from v_photoes where itemid in (select min(itemid) from v_photoes where itemid>" + itemid + " and istop=1 and ispass=1 and catid=" + catidValue + ")";
            return DBHelper.Instance.ExeDataSet(nextsql + presql);
        }
        /// <summary>
        /// After deleting, refreshes with the bare category prefix rather than a per-module key.
        /// </summary>
        public static void DeletePhotoCategory(int catid)
        {
            DBHelper.Instance.ExeNonquery(" delete from portal_photocategory where catid=" + catid);
            RefreshPhotoCat();
        }

        /// <summary>
        /// catid is not used by the delete; it only names the list cache key to refresh.
        /// </summary>
        public static void DeletePhotoByItemId(int itemId,int catid)
        {
      
             DBHelper.Instance.ExeNonquery(" delete from portal_photoes where itemid=" + itemId);
             RefreshPhotoList(catid);

        }
        public static DataSet GetPhotoByItemId(int moduleid, int itemId, int uid)
        {
            string sql = "";
            if (uid == -1)
            {
                sql = "select * from portal_photoes where moduleid="
                   + moduleid + " and itemid=" + itemId + @" order by   itemid desc";
            }
            else
            {
                sql = "select  * from portal_photoes where  moduleid=" + moduleid
                      + " and uid=" + uid + @"  and itemid=" + itemId + "  order by itemid desc";
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }

        /// <summary>
        /// Returns all of a module's photos, optionally filtered by uid. This one ignores istop and
        /// ispass.
        /// </summary>
        public static DataSet GetPhotoByModuleId(int moduleid, int uid)
        {
            string sql = "";
            if (uid == -1)
            {
                sql = "select * from portal_photoes where moduleid="
                   + moduleid + @" order by   itemid desc";
            }
            else
            {
                sql = "select  * from portal_photoes where  moduleid=" + moduleid
                      + " and uid=" + uid + @"  order by itemid desc";
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }

        /// <summary>
        /// Non-numeric catid becomes 0 through TryParse. Unlike GetPhotoByModuleId, it reads
        /// v_photoes and keeps only rows with istop=1 and ispass=1.
        /// </summary>
        public static DataSet GetPhotoByCatid(string catid, int uid)
        {
            string sql = "";
            int catidValue;
            int.TryParse(catid, out catidValue);
            if (uid == -1)
            {
                sql = " select * from  v_photoes where catid=" + catidValue + " and istop=1 and ispass=1 order by  itemid desc";
            }
            else
            {
                sql = @" select * from  v_photoes  where  catid=" + catidValue 
                      + " and uid=" + uid + @"  and istop=1 and ispass=1 order by  itemid desc";
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }

        /// <summary>
        /// Inserts a category, then refreshes the cache key for its module.
        /// </summary>
        public static void InsertPhotoCategory(int moduleid, string catname, int uid, string username,string orderid)
        {
            string sql = @" insert into portal_photocategory(moduleid,catname,uid,username,orderid)
values(@moduleid,@catname,@uid,@username,@orderid)
";
            SqlParameter[] sp = new SqlParameter[] 
            {
               new SqlParameter("@moduleid",moduleid),
               new SqlParameter("@catname",catname),
               new SqlParameter("@uid",uid),
               new SqlParameter("@username",username),
               new SqlParameter("@orderid",orderid)
               
            };
            DBHelper.Instance.ExeNonquery(sql, sp);
            RefreshPhotoCat(moduleid);
        }


        /// <summary>
        /// 插入
        /// </summary>
        public static void InsertPhoto(int uid, string username, string createdate, string thumpath, string picpath,
            string title, string intro, string hidden, int moduleid, int catid)
        {
            // thumpath and picpath are stored as given; this method writes no files. Afterwards
            // the list cache for catid is refreshed.
            string sql = @"

insert into portal_photoes(uid,username,createdate,thumpath,picpath,title,intro,hidden,moduleid,catid)
values(@uid,@username,@createdate,@thumpath,@picpath,@title,@intro,@hidden,@moduleid,@catid)
";
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@createdate",createdate),
                new SqlParameter("@thumpath",thumpath),
                new SqlParameter("@picpath",picpath),
                new SqlParameter("@title",title),
                new SqlParameter("@intro",intro),
                new SqlParameter("@hidden",hidden),
                new SqlParameter("@moduleid",moduleid),
                new SqlParameter("@catid",catid)
                
            };
            DBHelper.Instance.ExeNonquery(sql, sp);
            RefreshPhotoList(catid);
        }
        public static void UpdatePhoto(
          int itemid,
          int uid, string username, string createdate, 
          string title, string intro, string hidden, int moduleid, int catid)
        {
            // The image paths are not in the SET list and keep their inserted values. The cache
            // refresh uses the catid passed in.
            string sql = @"
update  portal_photoes set uid=@uid,username=@username,createdate=@createdate,
title=@title,intro=@intro,hidden=@hidden,moduleid=@moduleid,catid=@catid
where itemid=@itemid
";
            SqlParameter[] sp = new SqlParameter[]
            {
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@createdate",createdate),
                new SqlParameter("@title",title),
                new SqlParameter("@intro",intro),
                new SqlParameter("@hidden",hidden),
                new SqlParameter("@moduleid",moduleid),
                new SqlParameter("@catid",catid),
                new SqlParameter("@itemid",itemid)
            };
            DBHelper.Instance.ExeNonquery(sql, sp);
            RefreshPhotoList(catid);
        }
      


        /// <summary>
        /// Changes only name and order. mid is not written and serves only to pick the category
        /// cache key to refresh.
        /// </summary>
        public static void UpdatePhotoCategory(int catid, int mid,string catname, string orderid)
        {
            string sql = @" update  portal_photocategory set  catname=@catname, orderid=@orderid
  where catid=@catid
";
            SqlParameter[] sp = new SqlParameter[] 
            {
                
               new SqlParameter("@catid",catid),
               new SqlParameter("@orderid",orderid),
               new SqlParameter("@catname",catname)
            };
            DBHelper.Instance.ExeNonquery(sql, sp);
            RefreshPhotoCat(mid);
        }
    }
}
