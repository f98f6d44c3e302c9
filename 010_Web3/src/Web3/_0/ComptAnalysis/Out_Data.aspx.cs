/*
 * Exports a task's keywords as an HTML table that the browser receives as an Excel file. Page_Load
 * reads out_id and out_type from the posted form and passes them to GetDataOut. It then writes
 * either the table or a no-data message, and ends the response. GetDataOut fetches a DataSet
 * through KeywordDAL.OutData_Compare, takes the keyword count from its second table, and lays the
 * keywords out four to a row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DB.BU;
using System.Text;


namespace Web3._0.ComptAnalysis
{
    public class Out_Data : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The export runs only when both form fields are non-empty. Convert.ToInt32 throws on
            // non-numeric values.
            if (!string.IsNullOrEmpty(Request.Form["out_id"]) && !string.IsNullOrEmpty(Request.Form["out_type"]))
            {
                string content = GetDataOut(Convert.ToInt32(Request.Form["out_id"]), Convert.ToInt32(Request.Form["out_type"]));
                if (content != "")
                {
                    // The meta tag and the charset make the HTML be read as UTF-8, so non-ASCII
                    // text survives.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentType = "application/vnd.xls";
                    Response.Charset = "utf-8";
                    Response.Write(content);
                }
                else
                {
                    Response.Write("没有数据可以导出!");
                }

                // Ending the response keeps the page's own markup out of the downloaded file.
                Response.End();
            }
        }

        public string GetDataOut(int taskId, int type)
        {

            int totalCount = 0;
            DataSet ds = new DataSet();
            // Only types 1 to 3 fetch data. Any other type leaves ds with no tables, so the
            // Tables[1] read below throws.
            switch (type)
            {
                case 1:
                    ds = KeywordDAL.OutData_Compare(taskId,1, out totalCount);
                    break;
                case 2:
                    ds = KeywordDAL.OutData_Compare(taskId, 2, out totalCount);
                    break;
                case 3:
                    ds = KeywordDAL.OutData_Compare(taskId, 3, out totalCount);
                    break;
            }
            // The count from the second table replaces the out value, and the padding check below
            // relies on it.
            totalCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);

            StringBuilder sb = new StringBuilder();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                sb.Append("<table>").Append("<tr>").Append("<td>").Append("关键词").Append("</td>")
                .Append("<td>").Append("关键词").Append("</td>")
                .Append("<td>").Append("关键词").Append("</td>")
                .Append("<td>").Append("关键词").Append("</td>")
                .Append("</tr>");
                int s = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (s % 4 == 0)
                    {
                        sb.Append("<tr>");
                    }
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(Convert.ToString(dr["keyword"]))).Append("</td>");
                    s++;
                    if (s % 4 == 0)
                    {
                        sb.Append("</tr>");
                    }

                    // With totalCount 6, the row closes at s=4. After the sixth keyword, 6 % 4 is
                    // 2, so two empty cells fill the last row before it closes.
                    if (s == totalCount && totalCount % 4 != 0)
                    {
                        for (int i = 1; i <= (4 - totalCount % 4); i++)
                        {
                            sb.Append("<td>").Append("</td>");
                        }
                        sb.Append("</tr>");
                    }
                }
                sb.Append("</table>");
            }

            return sb.ToString();
        }
    }
}
