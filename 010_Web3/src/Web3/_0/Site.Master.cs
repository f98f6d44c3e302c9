/*
 * OnInit reads accountId from the id query value; int.Parse throws when id is missing or not a
 * number.
 */
using System;

namespace Web3._0
{
    /// <summary>
    /// 网速监控页面的母版页：当前账户（QueryString id）
    /// </summary>
    public class SiteMaster : System.Web.UI.MasterPage
    {
        public int accountId;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            accountId = int.Parse(Request.QueryString["id"]);
        }
    }
}
