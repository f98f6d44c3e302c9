/*
 * Exposes the request's id query-string value to the page markup through the_Id; page load itself
 * does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web3._0.NetworkSpeed
{
    /// <summary>
    /// 页面跳入参数id
    /// </summary>
    public partial class NetworkSpeedCusMap : System.Web.UI.Page
    {
        public string the_Id
        {
            // Returns the raw id value as given, or null when the query string has none.
            get { return Request.QueryString["id"]; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
