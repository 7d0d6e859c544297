/*
 * Keeps a two-column name/value list in an XML file and edits it through a GridView. Every handler
 * reloads the file with BindGrid, changes the bound DataSet, writes the whole file back, then
 * rebinds. The file is the only state kept between postbacks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace Zalvatro.Web.UserControls
{
    public partial class PItemsControl : System.Web.UI.UserControl
    {
        public string XmlPath = "pitems.xml"; //xml文件路径
        public string ConfigName = "配置";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The relative file name becomes a physical path on the server before any read or
            // write.
            XmlPath = HttpContext.Current.Server.MapPath(XmlPath);
            lblname.Text = ConfigName;
            // Only the first request binds here; postbacks rebind inside the grid event handlers
            // after the file changes.
            if (!this.Page.IsPostBack)
            {
                BindGrid();
            }
        }
        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <returns></returns>
        public void BindGrid()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(XmlPath);
            // A file with no data yields no tables, so the grid is bound to null and shows empty.
            if (ds.Tables.Count > 0)
            {
                gv.DataSource = ds;
                gv.DataBind();
            }
            else
            {
                gv.DataSource = null;
                gv.DataBind();
            }
        }

        /// <summary>
        /// 添加行节点
        /// </summary>
        protected void AddRow(object sender, System.EventArgs e)
        {
            // The new row comes from the two text boxes and is appended to the PItem table of the
            // typed PItems set.
            PItems ds = new PItems();
            ds.ReadXml(XmlPath);
            ds.PItem.AddPItemRow(name.Text, value.Text);
            ds.WriteXml(XmlPath);

            //重新绑定数据
            BindGrid();
        }




        #region 事件回调

        //绑定删除事件
        protected void gv_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The file is reloaded so gv.DataSource holds a DataSet whose rows follow grid order;
            // the row at e.RowIndex is then deleted.
            BindGrid();
            DataSet ds = (DataSet)gv.DataSource;
            ds.Tables[0].Rows[e.RowIndex].Delete();
            ds.WriteXml(XmlPath);
            BindGrid();
        }

        //绑定编辑事件
        protected void gv_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            gv.EditIndex = e.NewEditIndex;
            BindGrid();
        }

        //绑定取消修改事件 
        protected void gv_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            gv.EditIndex = -1;
            BindGrid();
        }

        //绑定行修改事件
        protected void gv_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {

            // Both edit-box texts are read before rebinding, because DataBind replaces the grid
            // rows and their edit controls. Cells 2 and 3 map to table columns 0 and 1.
            int id = gv.Rows[e.RowIndex].DataItemIndex;//修改的行号
            string _name  = ((TextBox)gv.Rows[e.RowIndex].Cells[2].Controls[0]).Text;//获取修改行第1列的值
            string _value = ((TextBox)gv.Rows[e.RowIndex].Cells[3].Controls[0]).Text;//获取修改行第2列的值
            
            gv.EditIndex = -1;
            BindGrid();
            DataSet ds = (DataSet)gv.DataSource;
            ds.Tables[0].Rows[id][0] = _name;
            ds.Tables[0].Rows[id][1] = _value;
            ds.WriteXml(XmlPath);
            BindGrid();
        }

        #endregion
    }
}
