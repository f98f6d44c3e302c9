/*
 * Returns an account's name, password, search engine and URL to page script as a one-element
 * JSON-like array string, through an AjaxPro method registered on every page load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class WinAcInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(WinAcInfo));
    }

    [AjaxPro.AjaxMethod]
    public string GetAccountInfo(int acId)
    {
        DataSet ds = DB.BU.DBkeyword.GetAccountPSWinfo(acId);

        // A null result, no table or no row returns an empty string instead of an array.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return "";
        }
        else
        {
            int searchenginenum = Convert.ToInt32(ds.Tables[0].Rows[0][3]);
            string se;
            // Column 3 holds the engine number; for 2014 the enum name's first character is
            // dropped.
            if (searchenginenum == 2014)
                se = ((DB.Lib.SearchEngin)searchenginenum).ToString().Substring(1);
            else
                se = ((DB.Lib.SearchEngin)searchenginenum).ToString();
            return "[{'name':'" + ds.Tables[0].Rows[0][0] + "', 'pwd':'" + ds.Tables[0].Rows[0][1] + "', 'se':'" + se + "', 'url':'" + ds.Tables[0].Rows[0][2] + "'}]";

        }
    }
}
