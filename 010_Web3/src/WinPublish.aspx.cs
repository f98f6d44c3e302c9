/*
 * Answers AJAX polling about keyword publishing. ViewStatus ignores its taskid and returns the
 * first row's statestr. GetState returns the first row's state for the task, as an integer.
 * NoPublish lists the unpublished keywords, one per line, followed by "$$$" and the count. For
 * example, rows "a" and "b" give "a\nb\n$$$2".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Drawing.Imaging;
using System.Text;

using AjaxPro;
using DB.BU;
using Web3._0.Function;

public partial class WinPublish : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(WinPublish));
    }

    [AjaxMethod]
    public string ViewStatus(int taskid)
    {
        string ret = "";
        DataSet ds = DBkeyword.GetStateStr(4);
        ret = ds.Tables[0].Rows[0]["statestr"].ToString();
        return ret;
    }

    [AjaxMethod]
    public int GetState(int taskid)
    {
        DataSet ds = DBkeyword.GetTaskType(taskid,4);
        return Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
    }

    [AjaxMethod]
    public string NoPublish(int taskid)
    {
        DataSet ds = KeywordDAL.GetNoPublishKeyword(taskid);
        StringBuilder keys = new StringBuilder();
        int count = 0;
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Strips quotes and square brackets from each keyword before it is added.
                keys.Append(row["keyword"].ToString().Replace("\"","").Replace("[","").Replace("\\\"","").Replace("]","")).Append("\n");
            }
            count = ds.Tables[0].Rows.Count;
        }
        if (ds == null || ds.Tables[0].Rows.Count  == 0)
        {
            count = 0;
        }
        return keys.ToString() + "$$$" + count;
    }
}
