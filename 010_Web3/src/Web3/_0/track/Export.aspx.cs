/*
 * Serves posted HTML table rows as an inline download named FileName.xls, typed as a spreadsheet
 * so it opens there; the posted markup is wrapped in a bordered table after its image and link
 * tags are removed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

namespace Web3._0.track
{
    public class Export : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Clearing first drops any buffered page output, so only the meta tag and the
                // table reach the download.
                Response.Clear();
                Response.Write("<META http-equiv=Content-Type content='text/html;charset=utf-8'>");
                Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                Response.ContentType = "application/vnd.xls";
                Response.Write("<table border='1'>");
                
                // If no data field was posted, ToString on null throws, and the empty catch ends
                // the response with only the opening lines written.
                string str = Request.Form["data"].ToString();
                // Only the img and a tags are removed and any text between them stays, so <a
                // href='x'>Go</a> becomes Go.
                str = Regex.Replace(str, "</?img[^>]*>", "", RegexOptions.IgnoreCase);
                str = Regex.Replace(str, "</?a[^>]*>", "", RegexOptions.IgnoreCase); 
                Response.Write(str);
                Response.Write("</table>");
            }
            catch (Exception)
            {
            }
        }
    }
}
