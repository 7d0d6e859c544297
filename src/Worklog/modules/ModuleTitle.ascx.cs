namespace Zalvatro.Web.Portal
{
    /// <summary>
    /// 模块标题栏（ModuleTitle.ascx）
    /// </summary>
    public class ModuleTitle : System.Web.UI.UserControl
    {
    }
}
