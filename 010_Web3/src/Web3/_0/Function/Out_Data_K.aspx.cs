/*
 * Serves a task's keyword data as a spreadsheet download. The posted form field out_id picks the
 * task, and out_type picks which export is built. Page_Load passes out_id to GetDataOut for type
 * "0" or to OutData_real for type "1". Each of those queries a data layer and returns an HTML
 * table string, or an empty string when there are no rows. The page sends that table with an Excel
 * content type and an inline FileName.xls disposition, or sends a no-data message instead, and
 * then ends the response. Requests without out_id, or with another out_type, get nothing from
 * Page_Load.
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
using DB.BU;
using System.Data.SqlClient;
using System.Text;
using System.Data.OleDb;
using System.Xml.XPath;
using System.Net.Security;
using System.Xml.Schema;
using System.Net.Mail;
using IxnoFen;
using ZalvoVex;

namespace Web3._0.Function
{
    public partial class Out_Data_K : System.Web.UI.Page
    {

        /// <summary>
        /// Both branches need a non-empty out_id, which is converted with Convert.ToInt32. out_type
        /// is compared as the exact strings "0" and "1".
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string strDataout;
            ////结果导出
            if (!string.IsNullOrEmpty(Request.Form["out_id"]) && Request.Form["out_type"].ToString() == "0")
            {
                // An empty string here means the query found no rows, so the empty check below
                // decides between the file and the plain-text message.
                strDataout = GetDataOut(Convert.ToInt32(Request.Form["out_id"]));
                if (strDataout != "")
                {
                    // The meta tag comes before the table. It lets the spreadsheet program read
                    // the HTML body as UTF-8, so the Chinese headers and keywords come through
                    // intact.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentType = "application/vnd.xls";
                    Response.Charset = "utf-8";
                    Response.Write(strDataout);
                }
                else
                {
                    Response.Write("没有数据可以导出!");
                }

                // Ending the response here stops the rest of the page from being rendered into the
                // download after the table.
                Response.End();
            }
            ////实时情报导出
            else if (!string.IsNullOrEmpty(Request.Form["out_id"]) && Request.Form["out_type"].ToString() == "1")
            {
                // This follows the same pattern as the results export, but the body comes from
                // OutData_real and the encoding is set through ContentEncoding rather than
                // Charset.
                strDataout = OutData_real(Convert.ToInt32(Request.Form["out_id"]));
                if (strDataout != "")
                {
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentEncoding = System.Text.Encoding.UTF8;    //尝试解决写入数据的时候,中文无法写入问题
                    Response.ContentType = "application/vnd.ms-excel";

                    Response.Write(strDataout);
                }
                else
                {
                    Response.Write("没有数据可以导出!");
                }

                Response.End();
            }
        }

        /// <summary>
        /// 结果导出
        /// </summary>
        /// <returns></returns>
        public string GetDataOut(int taskid)
        {
            int total;
            // The export asks GetRecKeyword for up to 100000 records in one call, so the whole
            // task normally lands in a single table.
            DataSet ds = DBkeyword.GetRecKeyword(taskid, 1, 100000, 0, out total);
            // The count that gates the export is read from the first cell of the second result
            // table. This replaces the value returned through the out parameter.
            total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            int icont = 0;
            StringBuilder sb = new StringBuilder();
            // Rows are written only when that count is non-zero and the first table has rows.
            // Otherwise the method returns an empty string.
            if (total != 0 && ds != null && ds.Tables[0].Rows.Count > 0)
            {
                sb.Append("<table>");
                sb.Append("<tr><td>关键词</td><td> 竞争强度</td><td>排位状态</td><td>排位第一的URL</td></tr>");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append("<tr>");
                    if (dr["keyword"].ToString() != "" || dr["keyword"] != null)
                    {
                        sb.Append("<td>").Append(dr["keyword"]).Append("</td>");
                        // state picks what fills the three data columns. With 0, the stored bcnt,
                        // posstate and pos1 values are written. With 1, three "待分析..."
                        // placeholders are written. Any other value leaves the row with only the
                        // keyword cell.
                        int state = Convert.ToInt32(dr["state"]);
                        if (state == 0)
                        {
                            sb.Append("<td class='alignC'>").Append(dr["bcnt"]).Append("</td>");
                            sb.Append("<td class='alignC'>").Append(dr["posstate"]).Append("</td>");
                            sb.Append("<td class='alignC'>").Append(dr["pos1"]).Append("</td>");
                        }
                        if (state == 1) //未分析
                        {
                            sb.Append("<td class='alignC'>").Append("待分析...").Append("</td>");
                            sb.Append("<td class='alignC'>").Append("待分析...").Append("</td>");
                            sb.Append("<td class='alignC'>").Append("待分析...").Append("</td>");
                        }
                        // The row is closed for every state, so rows with an unhandled state still
                        // produce well-formed markup.
                        sb.Append("</tr>");
                        icont++;
                    }
                }
                sb.Append("</table>");
            }

            return sb.ToString();
        }
        /// <summary>
        /// 实时情报导出
        /// </summary>
        /// <returns></returns>
        public string OutData_real(int taskId)
        {
            int total;
            // Unlike GetDataOut, this export does not use the total from the out parameter. Only
            // the presence of rows in the first table decides whether a table is built.
            DataSet ds = KeywordDAL.OutData_real(taskId, out total);
            StringBuilder sb = new StringBuilder();

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                sb.Append("<table>")
                    .Append("<tr style='backgroud-color:yellow'>")
                        .Append("<td>").Append("关键词").Append("</td>")
                        .Append("<td>").Append("搜索量").Append("</td>")
                         .Append("<td>").Append("估算点击").Append("</td>")
                        .Append("<td>").Append("预测的排位").Append("</td>")
                    .Append("</tr>");

                int i = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    bool isEven = (i % 2) == 0;
                    sb.Append("<tr>");
                    sb.Append("<td>").Append(dr["keyword"]).Append("</td>");

                    if (dr["scnt"].ToString() != "")
                    {
                        // scnt holds two numbers joined by a dash, in the order level then
                        // percent. For example, "1-40" splits into ["1","40"], giving state 1 and
                        // width 40. RemoveEmptyEntries drops empty pieces, so "1--40" splits the
                        // same way.
                        string[] arrscnt = dr["scnt"].ToString().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                        int width = Convert.ToInt32(arrscnt[1]);           //进度条百分比(宽度)
                        int state = Convert.ToInt32(arrscnt[0]);           //竞争激烈度(高中低)
                        // States 0, 1 and 2 get the labels 低, 中 and 高, each beside the same bar.
                        // Any other state writes no cell, which shifts the click and position
                        // values one column to the left in that row.
                        if (state == 0)
                        {
                            // The bar is a 100px bordered div with an inner div sized to width
                            // percent. With width 40, the filled part is 40px wide.
                            sb.Append("<td class='alignC'>")
                                .Append("<table cellpadding='0' cellspacing='0' style='border:none;'>")
                                    .Append("<tr>")
                                        .Append("<td>").Append("低").Append("</td>")
                                        .Append("<td>")
                                            .Append("<div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'>")
                                            .Append("<div style='width:" + width + "%;height:100%;background-color:#BDDEFF'>")
                                            .Append("</div>")
                                            .Append("</div>")
                                        .Append("</td>")
                                    .Append("</tr>")
                                .Append("</table>")
                            .Append("</td>");
                        }
                        if (state == 1)
                        {
                            sb.Append("<td class='alignC'>")
                                .Append("<table cellpadding='0' cellspacing='0' style='border:none;'>")
                                    .Append("<tr>")
                                        .Append("<td>").Append("中").Append("</td>")
                                        .Append("<td>")
                                            .Append("<div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'>")
                                            .Append("<div style='width:" + width + "%;height:100%;background-color:#BDDEFF'>")
                                            .Append("</div>")
                                            .Append("</div>")
                                        .Append("</td>")
                                    .Append("</tr>")
                                .Append("</table>")
                            .Append("</td>");
                           
                        }
                        if (state == 2)
                        {
                            sb.Append("<td class='alignC'>")
                                .Append("<table cellpadding='0' cellspacing='0' style='border:none;'>")
                                    .Append("<tr>")
                                        .Append("<td>").Append("高").Append("</td>")
                                        .Append("<td>")
                                            .Append("<div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'>")
                                            .Append("<div style='width:" + width + "%;height:100%;background-color:#BDDEFF'>")
                                            .Append("</div>")
                                            .Append("</div>")
                                        .Append("</td>")
                                    .Append("</tr>")
                                .Append("</table>")
                            .Append("</td>");
                        }
                    }
                    else
                    {
                        // An empty scnt gets a text cell in place of the bar, which keeps the four
                        // columns aligned.
                        sb.Append("<td class='alignC'>").Append("有效 数据不足,无法预估").Append("</td>");
                    }
                    // The vnd.ms-excel.numberformat:@ style makes Excel keep the click and
                    // position values as text instead of reformatting them as numbers.
                    sb.Append("<td class='alignC'  style='vnd.ms-excel.numberformat:@'>").Append(dr["click"]).Append("</td>");
                    sb.Append("<td class='alignC'  style='vnd.ms-excel.numberformat:@'>").Append(dr["pos"]).Append("</td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table>");
            }

            // The method returns an empty string when there are no rows, which Page_Load turns
            // into the no-data message.
            return sb.ToString();
        }      
    }
}
