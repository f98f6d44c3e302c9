/*
 * A navigation user control that loads the accounts of the user named in the "id" query value. It
 * shows the "usermore" element on first load only when that user has more than one account.
 * Page_Load registers the type with AjaxPro, sets UserId, fetches the account list and derives
 * UserCount from it.
 */
using System;
using System.Web;
using AjaxPro;
using System.Collections.Generic;
public class nav : System.Web.UI.UserControl
{
    protected System.Web.UI.HtmlControls.HtmlGenericControl usermore;

    private int _userCount = 0;
    private int _uid = -1;

    private List<KeyValuePair<int, string>> _count;
    public List<KeyValuePair<int, string>> count
    {
        get { return _count; }
        set { _count = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(nav));
        // The "id" query value is required. A negative id is rejected by the UserId setter.
        UserId = int.Parse(this.Page.Request.QueryString["id"].ToString());

        count = DB.Common.DBUserInfo.GetMyDataAccountList(UserId.ToString());
        try
        {
            // If the list is null, the exception is swallowed and UserCount keeps its initial 0,
            // so the extra element stays hidden.
            UserCount = count.Count;
        }
        catch (Exception)
        {
        }

        if (!IsPostBack)
        {
            if (UserCount > 1)
            {
                usermore.Visible = true;
                // A non-empty "de" query value also marks the element with the bgclass style.
                if (!string.IsNullOrEmpty(Request.QueryString["de"]))
                    usermore.Attributes.Add("class", "bgclass");
            }
        }
    }

    public int UserCount
    {
        get { return _userCount; }
        // Negative counts throw instead of being stored.
        set { if (value >= 0) _userCount = value; else throw new Exception("帐户为负数"); }
    }

    public int UserId
    {
        get { return _uid; }
        set { if (value < 0) throw new Exception("用户为负数"); _uid = value; }
    }
}
