// Stand-in for the free third-party SiteUtils.CollectionPager control (assembly CollectionPager),
// which is not available as a package. Only what the portal uses: it pages a DataView (or any
// ICollection) by a query-string page number and renders the page links.
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SiteUtils
{
    public class CollectionPager : WebControl
    {
        private int pageSize = 10;
        private string queryStringKey = "page";

        public object DataSource { get; set; }

        public Control BindToControl { get; set; }

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public string QueryStringKey
        {
            get { return queryStringKey; }
            set { queryStringKey = value; }
        }

        private PagedDataSource paged;

        /// <summary>
        /// 当前页的数据，页码取自查询字符串
        /// </summary>
        public PagedDataSource DataSourcePaged
        {
            get
            {
                paged = new PagedDataSource();
                paged.DataSource = (IEnumerable)DataSource;
                paged.AllowPaging = true;
                paged.PageSize = pageSize;
                int page;
                int.TryParse(HttpContext.Current.Request.QueryString[queryStringKey], out page);
                paged.CurrentPageIndex = Math.Max(0, Math.Min(page - 1, paged.PageCount - 1));
                return paged;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (paged == null || paged.PageCount <= 1)
            {
                return;
            }
            string[] url = HttpContext.Current.Request.RawUrl.Split(new char[] { '?' }, 2);
            for (int i = 1; i <= paged.PageCount; i++)
            {
                if (i == paged.CurrentPageIndex + 1)
                {
                    writer.Write("<b>" + i + "</b> ");
                    continue;
                }
                System.Collections.Specialized.NameValueCollection qs = HttpUtility.ParseQueryString(url.Length > 1 ? url[1] : "");
                qs[queryStringKey] = i.ToString();
                writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(url[0] + "?" + qs.ToString()) + "\">" + i + "</a> ");
            }
        }
    }
}
