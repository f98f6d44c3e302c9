/*
 * The code-behind has only an empty Page_Load, so the header control adds no behavior here.
 */
using System;

namespace Web3._0.PreventMaliciousclicks
{
    /// <summary>
    /// 防恶意点击页面的页头
    /// </summary>
    public class Top : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
