/*
 * Code-behind for a web page whose load handler does nothing, so the page shows only its markup.
 */
using System;
using System.Web.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DB.Lib;

public class TaskIdea : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
