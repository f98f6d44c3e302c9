/*
 * Sends the posted form field "out" back as an .xls attachment. The page adds only headers and a
 * UTF-8 meta tag around markup built by the client, and writes a plain message when the field is
 * missing or empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DB.Common;

namespace Web3._0
{
    public class ComOutData : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (Request.Form["out"] != null && !string.IsNullOrEmpty(Request.Form["out"]))
                {
                    // Clearing drops anything already buffered, so the download holds only the
                    // meta tag and the posted content.
                    this.Response.Clear();
                    // The meta tag tells Excel to read the HTML body as UTF-8.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    this.Response.AddHeader("content-disposition", "attachment;filename=FileName.xls");
                    this.Response.AddHeader("X-Content-Type-Options", "nosniff");
                    this.Response.ContentType = "application/vnd.ms-excel";
                    this.Response.Charset = "utf-8";
                    Response.Write(Request.Form["out"]);
                    Response.End();
                }
                else
                {
                    Response.Write("没有数据可以导出");
                }
            }
            catch (Exception wy)
            {
                LogInfo.WLlog(wy.Message);
            }
        }
    }
}
