/*
 * The page class's only handler, Page_Load, is empty, so no code runs on load.
 */
using System;

namespace Web3._0.Control
{
    /// <summary>
    /// 百度竞价提示页（登录后的默认页面）
    /// </summary>
    public class impprompt : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
