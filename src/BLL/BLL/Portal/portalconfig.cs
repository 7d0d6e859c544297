using System.Data.SqlClient;


namespace Portal.BLL
{
    /// <summary>
    /// 配置
    /// </summary>
    public class portalconfig
    {
        /// <summary>
        /// 缩略宽度
        /// </summary>
        public string thumwidth = "100";
        /// <summary>
        /// 缩略高度
        /// </summary>
        public string thumheight = "100";
        /// <summary>
        /// 是否高质量处理
        /// </summary>
        public string isthumhighquality = "1";

        /// <summary>
        /// 网站标题
        /// </summary>
        public string sitetitle = "启明星门户网站";
        /// <summary>
        /// 关键词
        /// </summary>
        public string keywords = "门户网站";
        /// <summary>
        /// 描述
        /// </summary>
        public string description = "门户网站";
        
        /// <summary>
        /// 新图片列表模块缩略宽度
        /// </summary>
        public string photothumwidth = "200";
        /// <summary>
        /// 新图片列表模块缩略高度
        /// </summary>
        public string photothumheight = "185";
    }
}
