/*
 * During OnInit, userid comes from share.GetUserID and accountId from the id query value. Both are
 * set before any Load handler runs. A missing or non-numeric id makes int.Parse throw.
 */
using System;
using Web3._0.Code;

namespace Web3._0
{
    /// <summary>
    /// 报表页面的母版页：当前用户和当前账户（QueryString id）
    /// </summary>
    public class JJBM : System.Web.UI.MasterPage
    {
        public long userid;
        public int accountId;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            userid = share.GetUserID();
            accountId = int.Parse(Request.QueryString["id"]);
        }
    }
}
