/*
 * Downloads an RSS feed and copies each /rss/channel/item into a row of a four-column string
 * table. SelectItems then hands out the first rows as a DataView for data binding.
 */
using System;
using System.Collections;
using System.Data;
using System.Net;
using System.IO;
using System.Xml;

namespace Zalvatro.Rss
{
    /// <summary>
    /// RSS 2.0 文档：下载并解析 channel/item
    /// </summary>
    public class RssDocument
    {
        private DataTable items = NewTable();

        private static DataTable NewTable()
        {
            DataTable dt = new DataTable("item");
            dt.Columns.Add("title");
            dt.Columns.Add("link");
            dt.Columns.Add("pubDate");
            dt.Columns.Add("description");
            return dt;
        }

        public static RssDocument Load(Uri url)
        {
            XmlDocument xml = new XmlDocument();
            using (WebClient wc = new WebClient())
            {
                xml.Load(new MemoryStream(wc.DownloadData(url)));
            }
            RssDocument doc = new RssDocument();
            foreach (XmlNode item in xml.SelectNodes("/rss/channel/item"))
            {
                DataRow row = doc.items.NewRow();
                // Each column name is looked up as a child element of the item; a missing element
                // gives an empty string, and other elements are ignored.
                foreach (DataColumn col in doc.items.Columns)
                {
                    XmlNode node = item.SelectSingleNode(col.ColumnName);
                    row[col] = node == null ? "" : node.InnerText;
                }
                doc.items.Rows.Add(row);
            }
            return doc;
        }

        /// <summary>
        /// 前 maxItems 条（DataRowView），列 title, link, pubDate, description
        /// </summary>
        public IEnumerable SelectItems(int maxItems)
        {
            // Clone copies only the schema, so rows are imported one by one; a maxItems of 0 or
            // less gives an empty view.
            DataTable dt = items.Clone();
            for (int i = 0; i < items.Rows.Count && i < maxItems; i++)
            {
                dt.ImportRow(items.Rows[i]);
            }
            return dt.DefaultView;
        }
    }
}
