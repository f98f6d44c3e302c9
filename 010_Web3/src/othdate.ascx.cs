/*
 * A user control that registers itself with AjaxPro on load and offers GetDays. GetDays counts the
 * days between two parsed dates, including both ends.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;

public partial class othdate : System.Web.UI.UserControl
{
    private int _pageType = 0;
    public int PageType
    {
        get
        {
            return _pageType;
        }
        set
        {
            _pageType = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(othdate));
    }


    [AjaxPro.AjaxMethod]
    public string GetDays(string sd, string ed)
    {
        DateTime dtSd = DateTime.Parse(sd);
        DateTime dtEd = DateTime.Parse(ed);
        // Days drops any partial day. The same day gives 0 + 1 = 1, and an end one day before the
        // start gives 0.
        return ((TimeSpan)(dtEd - dtSd)).Days + 1 + "";
    }
}
