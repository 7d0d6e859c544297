/*
 * Holds portal-wide settings and role lists, and turns an audit status code into display text.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

    public class PortalConst
    {
        public static string GetAuditStatus(object i)
        {
            // Matching uses the value's text, so int 1 and string "1" both give the approved
            // label; any other code yields an empty string, and a null argument throws.
            string strInfo = i.ToString();
            string str = "";
            switch (strInfo)
            {
                case "0":
                    str = "未提交";
                    break;
                case "-1":
                    str = "<font color=red>审批拒绝</font>";
                    break;
                case "1":
                    str = "<font color=blue>审批通过</font>";
                    break;
                case "-2":
                    str = "<font color=green>处理中</font>";
                    break;
            }
            return str;
        }
        public static string PortalConfigPath = "~/app_data/portalconfig.xml";
        public static string Administrators = "administrators";

        /// <summary>
        /// Role names are separated by semicolons.
        /// </summary>
        public static string PowerUsers = "administrators;audit;poweruser";
         
        /// <summary>
        /// Computed once from AppHelper.GetAppPath() when the class is first used, not on each
        /// request.
        /// </summary>
        public static string AccessDeny = AppHelper.GetAppPath() + "accessdeny.aspx";
       
        public static string DenyUrl = AppHelper.GetAppPath() + "accessdeny.aspx";
        public static string DenyText = "无权访问";

    }
