/*
 * Page whose load does nothing; the_Id returns the raw id query-string value, or null when the
 * request has none.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web3._0.NetworkSpeed
{
    public class NetworkSpeedMap : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public string the_Id
        {
            get { return Request.QueryString["id"]; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
