/*
 * Holds name/value pairs in a DataSet with a single PItem table of two string columns, typed so
 * that AddPItemRow adds a pair in one call.
 */
using System;
using System.Data;

namespace Zalvatro.Web.UserControls
{
    /// <summary>
    /// 配置项数据集：表 PItem（name, value）
    /// </summary>
    public class PItems : DataSet
    {
        private PItemDataTable tablePItem;

        public PItems()
        {
            DataSetName = "PItems";
            tablePItem = new PItemDataTable();
            Tables.Add(tablePItem);
        }

        public PItemDataTable PItem
        {
            get { return tablePItem; }
        }

        public class PItemDataTable : DataTable
        {
            public PItemDataTable()
                : base("PItem")
            {
                Columns.Add("name", typeof(string));
                Columns.Add("value", typeof(string));
            }

            protected override DataTable CreateInstance()
            {
                // Overriding CreateInstance makes Clone and Copy of this table produce a
                // PItemDataTable rather than a plain DataTable.
                return new PItemDataTable();
            }

            public DataRow AddPItemRow(string name, string value)
            {
                return Rows.Add(name, value);
            }
        }
    }
}
