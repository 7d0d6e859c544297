/*
 * Job-listing module that picks a job category from the jobcatid query value, or else from this
 * module's first row in portal_jobcat. On first load it binds the category navigation, the
 * breadcrumb and the add link. In PreRender it binds the job list on every request, postbacks
 * included. Editors see every job in the category through JobHelper.GetAllJob and also get the add
 * link. Other users get JobHelper.GetJobsByCatId results.
 */
using System;
using System.Web;
using System.Web.UI;
using Zalvatro.Web.Portal;
using Portal.BLL;
using System.Data;
using Portal.Code;
using System.Web.UI.WebControls;



namespace Zalvatro.Web.Modules
{
    public class JobModule : ModuleControl

    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl moduleblock;
        protected System.Web.UI.HtmlControls.HtmlGenericControl moduleblocktitle;
        protected ModuleTitle Title1;
        protected Label Label1;
        protected Repeater rpt_job_nav;
        protected Literal lt_bc;
        protected HyperLink Job_Add;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        public string _jobcatid = "0";
        public string _tabid = "0";
        public int _mid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            //获取tabid 
            this._tabid = TabId;
            //获取new类ID
            this._jobcatid = Request.QueryString["jobcatid"];
            // Round-tripping through int keeps only a whole number, normalised. For example, "07"
            // becomes "7", while "abc" or a missing value becomes null and triggers the fallback
            // below.
            int _catvalue;
            if (int.TryParse(this._jobcatid, out _catvalue))
                this._jobcatid = _catvalue.ToString();
            else
                this._jobcatid = null;
            this._mid = this.ModuleId;
            //编辑控制
            this.Job_Add.Visible = this.IsEditable;
            if (string.IsNullOrEmpty(_jobcatid))
            {
                try
                {
                    // The category with the lowest orderid wins, then the lowest id. If the query,
                    // or ToString on its result, throws, the category falls back to "0".
                    this._jobcatid = DBHelper.Instance.ExeScalar("select top 1 id   from portal_jobcat where moduleid=" + this.ModuleId + " order by orderid asc, id asc  ").ToString();
                }
                catch
                {
                    this._jobcatid = "0";
                }
            }
            if (this.Page.IsPostBack == false)
            {

                this.rpt_job_nav.DataSource = JobHelper.GetJobCat(this._mid);
                this.rpt_job_nav.DataBind();
                this.lt_bc.Text = NavHelper.BuildLevel2Nav(_tabid, _jobcatid, "job");
                // The add link carries the module, category and tab so the edit page opens in the
                // same context.
                this.Job_Add.NavigateUrl = "~/admin/EditJob.aspx?mid=" + _mid + "&jobcat=" + _jobcatid + "&tabid=" + _tabid;
            }
        }

        /// <summary>
        /// Because this runs after Page_Load, the list uses the category resolved there. It also
        /// rebinds on postbacks.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            DataSet _ds = new DataSet();

            if (this.IsEditable)//管理
            {

                _ds = JobHelper.GetAllJob(_jobcatid, -1);
            }
            else//普通

                _ds = JobHelper.GetJobsByCatId(_jobcatid, -1, 0);


            lv_lists.DataSource = _ds;
            lv_lists.DataBind();
        }

    }
}
