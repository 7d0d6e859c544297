namespace Zalvatro.Web.Forums.Controls
{
    public partial class HeartImgControl
    {
        protected global::System.Web.UI.WebControls.RadioButtonList rblHeart;
    }
}
