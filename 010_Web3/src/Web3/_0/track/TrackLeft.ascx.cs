/*
 * The code-behind holds only an empty Page_Load, so the menu control adds no behavior.
 */
using System;

namespace Web3._0.track
{
    /// <summary>
    /// 网站跟踪页面的左侧菜单
    /// </summary>
    public class TrackLeft : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
