/************************************************
 * 页面名称：竞价效果明细
 *************************************************/
using System;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Web3._0.Code;
using DB.Common;
using IxnoFen;
using Newtonsoft.Json;
namespace Web3._0.NetworkSpeed
{
    public partial class EffectDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load does nothing, so the server adds no per-request work when this page loads.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
