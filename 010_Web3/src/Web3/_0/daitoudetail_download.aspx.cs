/*
 * Builds a weekly spend-and-click report for one account as an in-memory .xls workbook and sends
 * it to the browser. On load the page calls GetAccountDetial. That method first clears the
 * chart-image folder of every file except the two images named in the request. It then queries
 * totals, daily rows and keyword rows for the last seven days and the seven before, and writes
 * them as tables with the two images embedded between them through RenderPictureToExcel and
 * LoadImage. GetWeekOfNow supplies the week-of-month label. Any exception while building the
 * workbook is logged and becomes a null stream, which the page answers with a short error text
 * instead of a file.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;
using DB.Common;
using System.IO;
using NPOI.SS.Util;
using System.Data;

namespace Web3._0
{
    public partial class daitoudetail_download : System.Web.UI.Page
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            // The using disposes the stream even though Response.End ends the request by throwing
            // ThreadAbortException. A null return is allowed here, because using tolerates a null
            // resource.
            using (MemoryStream ms = GetAccountDetial())
            {
                // Clear drops anything already buffered, so the body holds only the workbook bytes
                // or the error text.
                Response.Clear();
                Response.Buffer = true;
                if (ms != null)
                {
                    // GB2312 is used for the charset, the content encoding and the content type,
                    // so the Chinese filename and the error text are encoded the same way.
                    Response.Charset = "GB2312";
                    string filename = "百度搜索引擎营销周报";
                    // Only IE receives a URL-encoded filename; other browsers get the raw Chinese
                    // text in the header.
                    if (Request.Browser.Browser == "IE")
                        filename = HttpUtility.UrlEncode(filename);
                    // "inline" asks the browser to open the file in place. The .xls extension
                    // matches the HSSF (Excel 97-2003) format that GetAccountDetial writes.
                    Response.AppendHeader("Content-Disposition", "inline;filename=" + filename + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/vnd.ms-excel;Charset='gb2312'";
                    Response.BinaryWrite(ms.ToArray());
                }
                else
                {
                    // Reached when GetAccountDetial caught an exception and returned null.
                    Response.Write("下载出错!");
                }
                // Ends the page lifecycle so no page markup is appended after the binary content.
                Response.End();
            }
        }

        /// <summary>
        /// Builds the whole report into a MemoryStream positioned at 0 and returns it; the caller
        /// owns and disposes it. Returns null if any step from workbook creation onward throws.
        /// </summary>
        public MemoryStream GetAccountDetial()
        {
            // The two request values are virtual paths of the PNG charts that RenderPictureToExcel
            // later embeds; MapPath turns them into disk paths.
            string filePath1 = Server.MapPath(Request["hdnPic1"]);
            string filePath2 = Server.MapPath(Request["hdnPic2"]);

            try
            {
                // Every other file in the first image's folder is deleted. Errors are swallowed so
                // that a failed cleanup never blocks the report.
                string dirPath = Path.GetDirectoryName(filePath1);
                string[] filesPath = System.IO.Directory.GetFiles(dirPath);
                foreach (string fileitem in filesPath)
                {
                    // Exact string comparison of full paths; only the two requested images
                    // survive.
                    if (fileitem != filePath1 && fileitem != filePath2)
                    {
                        System.IO.File.Delete(fileitem);
                    }
                }
            }
            catch (Exception)
            {
            }

            string accountid = Request["accountid"];
            string accountname = Request["accountname"];

            try
            {
                MemoryStream ms = new MemoryStream();
                var workbook = new HSSFWorkbook();
                var sheet = workbook.CreateSheet("搜索引擎营销周报");
                // Styles and fonts are created once and shared by many cells, because an HSSF
                // workbook allows only a limited number of distinct cell styles.
                ICellStyle styleTitle = workbook.CreateCellStyle();
                styleTitle.Alignment = HorizontalAlignment.Center;
                styleTitle.VerticalAlignment = VerticalAlignment.Center;
                IFont fontTitle = workbook.CreateFont();
                fontTitle.FontHeight = 16 * 20;
                styleTitle.SetFont(fontTitle);

                IFont fontStyle = workbook.CreateFont();
                ICellStyle styleTitle1 = workbook.CreateCellStyle();
                fontStyle.Boldweight = (short)FontBoldWeight.Bold;
                fontStyle.FontHeight = 15 * 20;
                styleTitle1.SetFont(fontStyle);
                styleTitle1.Alignment = HorizontalAlignment.Left;

                IFont fontStyle1 = workbook.CreateFont();
                ICellStyle styleTitle2 = workbook.CreateCellStyle();
                fontStyle1.Boldweight = (short)FontBoldWeight.Bold;
                styleTitle2.SetFont(fontStyle1);
                styleTitle2.Alignment = HorizontalAlignment.Center;

                ICellStyle styleCenter = workbook.CreateCellStyle();
                styleCenter.Alignment = HorizontalAlignment.Center;

                ICellStyle stylePer = workbook.CreateCellStyle();
                stylePer.Alignment = HorizontalAlignment.Right;

                // Default style, used for left-aligned label cells.
                ICellStyle stylePer1 = workbook.CreateCellStyle();

                IFont fontRed = workbook.CreateFont();
                fontRed.Color = HSSFColor.Red.Index;
                ICellStyle stylePerRed = workbook.CreateCellStyle();
                stylePerRed.SetFont(fontRed);
                stylePerRed.Alignment = HorizontalAlignment.Center;

                ICellStyle styleCenterRed = workbook.CreateCellStyle();
                styleCenterRed.SetFont(fontRed);
                styleCenterRed.Alignment = HorizontalAlignment.Center;
                styleCenterRed.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.00");


                ICellStyle styleCenterTwo = workbook.CreateCellStyle();
                styleCenterTwo.Alignment = HorizontalAlignment.Center;
                styleCenterTwo.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.00");

                ICellStyle styleCenterPer = workbook.CreateCellStyle();
                styleCenterPer.Alignment = HorizontalAlignment.Center;
                // The "0.00%" format multiplies by 100 on display, so these cells must hold
                // ratios: 0.25 shows as 25.00%.
                styleCenterPer.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.00%");

                int rowIndex = 0;
                IRow row = sheet.CreateRow(rowIndex);
                ICell cell = row.CreateCell(0);
                cell.SetCellValue("百度搜索引擎营销周报");
                cell.CellStyle = styleTitle;
                // The title spans two rows and columns 0–7. Every full-width heading below uses
                // the same eight columns.
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + 1, 0, 7));
                rowIndex = rowIndex + 2;
                row = sheet.CreateRow(rowIndex);
                cell = row.CreateCell(0);
                cell.SetCellValue(accountname);
                cell.CellStyle = styleTitle;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 7));
                rowIndex = rowIndex + 1;
                row = sheet.CreateRow(rowIndex);
                cell = row.CreateCell(0);
                // The range runs from today minus 7 through yesterday, the same seven days as the
                // current-week row written below.
                cell.SetCellValue("(" + DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd")+"至" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")+")");
                cell.CellStyle = styleTitle;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 7));

                DateTime dt = DateTime.Now.Date;

                DateTime time = dt.AddDays(-1);//昨天时间
                DateTime endTime = DateTime.Now.Date;//今天00:00：00
                // Traced from today's midnight T: startTime is T-8, endTime is T-8 at 23:59:59,
                // and newStartTime is T-15 at 00:00.
                DateTime startTime = DateTime.Now.Date.AddDays(-8);
                endTime = DateTime.Parse(startTime.ToString("yyyy-MM-dd") + " 23:59:59");
                DateTime newStartTime = endTime.AddDays(-7).Date;
                // The arguments are T 00:00:00, T-7 23:59:59, T-14 00:00:00 and the account id.
                // Below, table 0 holds period totals keyed by dt1, table 1 holds daily rows and
                // table 2 holds keyword rows.
                DataSet ds = DBUserInfo.GetAcountCostPlay(dt.ToString("yyyy-MM-dd HH:mm:ss"), endTime.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), newStartTime.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), accountid);
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    // dt1=1 supplies the current week (the row labelled T-7 to yesterday) and
                    // dt1=2 the previous week. Select(...)[0] throws if either row is missing,
                    // which ends in the catch and a null stream.
                    double newTotalCost = double.Parse(ds.Tables[0].Select("dt1=1")[0]["sumcost"].ToString());
                    double newTotalClick = double.Parse(ds.Tables[0].Select("dt1=1")[0]["sumclks"].ToString());
                    double oldTotalCost = double.Parse(ds.Tables[0].Select("dt1=2")[0]["sumcost"].ToString());
                    double oldTotalClick = double.Parse(ds.Tables[0].Select("dt1=2")[0]["sumclks"].ToString());
                    // T minus (T-8 23:59:59) is 7 days and 1 second, so Days is 7. Likewise (T-8
                    // 23:59:59) minus T-15 is 7 days 23:59:59, which is also 7. The zero guards
                    // below therefore only matter if these dates change.
                    int newDayCount = (dt - endTime).Days;
                    int oldDayCount = (endTime - newStartTime).Days;

                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    // Combines the current month number with the week-of-month of the day before
                    // yesterday.
                    cell.SetCellValue(DateTime.Now.Month + "月 第" + GetWeekOfNow(time.AddDays(-1)) + "周");
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 2));
                    cell.CellStyle = stylePer1;
                    cell = row.CreateCell(3);
                    cell.SetCellValue("生成报告日期：" + DateTime.Today.ToString("yyyy-MM-dd"));
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 3, 7));
                    cell.CellStyle = stylePer;

                    rowIndex++;
                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("一、本周营销效果分析");
                    cell.CellStyle = styleTitle1;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 7));

                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("时间");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(1);
                    cell.SetCellValue("周总消费(元)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(2);
                    cell.SetCellValue("日均消费(元)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(3);
                    cell.SetCellValue("点击均价(元)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(4);
                    cell.SetCellValue("点击量(次)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(5);
                    cell.SetCellValue("备注");
                    cell.CellStyle = styleTitle2;

                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    // The older week comes first and is labelled T-14 through T-8.
                    cell.SetCellValue(newStartTime.Date.AddDays(1).ToString("yyyy-MM-dd") + "至" + endTime.Date.ToString("yyyy-MM-dd"));
                    cell.CellStyle = stylePer1;
                    cell = row.CreateCell(1);
                    cell.SetCellValue(oldTotalCost);
                    cell.CellStyle = styleCenterTwo;
                    cell = row.CreateCell(2);
                    // Daily average is total cost over the day count, and average click price is
                    // cost over clicks. Each is 0 instead of dividing by zero.
                    cell.SetCellValue(oldDayCount == 0 ? 0 : oldTotalCost / oldDayCount);
                    cell.CellStyle = styleCenterTwo;
                    cell = row.CreateCell(3);
                    cell.SetCellValue(oldTotalClick == 0 ? 0 : oldTotalCost / oldTotalClick);
                    cell.CellStyle = styleCenterTwo;
                    cell = row.CreateCell(4);
                    cell.SetCellValue(oldTotalClick);
                    cell.CellStyle = styleCenter;

                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue(endTime.Date.AddDays(1).ToString("yyyy-MM-dd") + "至" + time.Date.ToString("yyyy-MM-dd"));
                    cell.CellStyle = stylePer1;
                    cell = row.CreateCell(1);
                    cell.SetCellValue(newTotalCost);
                    cell.CellStyle = styleCenterTwo;
                    cell = row.CreateCell(2);
                    cell.SetCellValue(newDayCount == 0 ? 0 : newTotalCost / newDayCount);
                    cell.CellStyle = styleCenterTwo;
                    cell = row.CreateCell(3);
                    cell.SetCellValue(newTotalClick == 0 ? 0 : newTotalCost / newTotalClick);
                    cell.CellStyle = styleCenterTwo;
                    cell = row.CreateCell(4);
                    cell.SetCellValue(newTotalClick);
                    cell.CellStyle = styleCenter;

                    // per is the change in average click price. For example, 300/100 this week
                    // minus 200/100 last week gives "1.00". If only one side has clicks, that
                    // side's average is used, negated when only the old week has clicks; if
                    // neither has clicks it stays "0".
                    string per = "0";
                    if (newTotalClick == 0)
                    {
                        if (oldTotalClick != 0)
                        {
                            per = "-" + (oldTotalCost / oldTotalClick).ToString("f2");
                        }
                    }
                    else
                    {
                        if (oldTotalClick == 0)
                        {
                            per = (newTotalCost / newTotalClick).ToString("f2");
                        }
                        else
                        {
                            per = (newTotalCost / newTotalClick - oldTotalCost / oldTotalClick).ToString("f2");
                        }
                    }
                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("变化情况：");
                    cell.CellStyle = stylePer1;
                    cell = row.CreateCell(1);
                    cell.SetCellValue(newTotalCost - oldTotalCost);
                    cell.CellStyle.SetFont(fontRed);
                    cell.CellStyle = styleCenterRed;
                    cell = row.CreateCell(2);
                    // Difference of the two daily averages, each computed with the same zero
                    // guards as the rows above.
                    cell.SetCellValue((newDayCount == 0 ? 0 : newTotalCost / newDayCount) - (oldDayCount == 0 ? 0 : oldTotalCost / oldDayCount));
                    cell.CellStyle.SetFont(fontRed);
                    cell.CellStyle = styleCenterRed;
                    cell = row.CreateCell(3);
                    // per is parsed back from its "f2" text, so the stored value is already
                    // rounded to two decimals.
                    cell.SetCellValue(double.Parse(per));
                    cell.CellStyle = styleCenterRed;
                    cell = row.CreateCell(4);
                    cell.SetCellValue(newTotalClick - oldTotalClick);
                    cell.CellStyle = stylePerRed;
                    rowIndex++;
                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("日期");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(1);
                    cell.SetCellValue("点击量");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(2);
                    cell.SetCellValue("消费");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(3);
                    cell.SetCellValue("点击均价");
                    cell.CellStyle = styleTitle2;

                    // Cursor for the next calendar day to print. It starts at T-7, the first day
                    // of the current week.
                    DateTime eveYesterday = endTime.Date.AddDays(1);
                    DateTime maxDate = eveYesterday;

                    rowIndex++;
                    // Table 1 is read as one row per day in ascending order, and gaps are filled
                    // with zero rows. For example, rows for T-7 and T-5 print T-7, a zero row for
                    // T-6, then T-5; the trailing loop then fills T-4 through yesterday.
                    for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
                    {
                        DataRow rows = ds.Tables[1].Rows[i];
                        maxDate = DateTime.Parse(rows["dt"].ToString());
                        string avgprice = "0.0";
                        string clks = "0";
                        string cost = "0";
                        // Writes a zero row for each day before this data row's date.
                        while (eveYesterday < maxDate)
                        {
                            row = sheet.CreateRow(rowIndex);
                            cell = row.CreateCell(0);
                            cell.SetCellValue(eveYesterday.ToShortDateString());
                            cell.CellStyle = stylePer1;
                            cell = row.CreateCell(1);
                            cell.SetCellValue(0);
                            cell.CellStyle = styleCenter;
                            cell = row.CreateCell(2);
                            cell.SetCellValue(0);
                            cell.CellStyle = styleCenterTwo;
                            cell = row.CreateCell(3);
                            cell.SetCellValue(0);
                            cell.CellStyle = styleCenterTwo;
                            eveYesterday = eveYesterday.AddDays(1);
                            rowIndex++;
                        }
                        // These columns are parsed as doubles below. A value that does not parse
                        // throws, and the whole report falls back to the error text.
                        avgprice = rows["pingjun"].ToString();
                        clks = rows["clks"].ToString();
                        cost = rows["cost"].ToString();
                        row = sheet.CreateRow(rowIndex);
                        cell = row.CreateCell(0);
                        cell.SetCellValue(maxDate.ToShortDateString());
                        cell.CellStyle = stylePer1;
                        cell = row.CreateCell(1);
                        cell.SetCellValue(double.Parse(clks));
                        cell.CellStyle = styleCenter;
                        cell = row.CreateCell(2);
                        cell.SetCellValue(double.Parse(cost));
                        cell.CellStyle = styleCenterTwo;
                        cell = row.CreateCell(3);
                        cell.SetCellValue(double.Parse(avgprice));
                        cell.CellStyle = styleCenterTwo;
                        // Moves past the day just written, so the next gap check starts from the
                        // following day.
                        eveYesterday = eveYesterday.AddDays(1);
                        rowIndex++;
                    }
                    // Pads with zero rows through yesterday inclusive, so the table always ends at
                    // yesterday.
                    while (eveYesterday <= time.Date)
                    {
                        row = sheet.CreateRow(rowIndex);
                        cell = row.CreateCell(0);
                        cell.SetCellValue(eveYesterday.ToShortDateString());
                        cell.CellStyle = stylePer1;
                        cell = row.CreateCell(1);
                        cell.SetCellValue(0);
                        cell.CellStyle = styleCenter;
                        cell = row.CreateCell(2);
                        cell.SetCellValue(0);
                        cell.CellStyle = styleCenterTwo;
                        cell = row.CreateCell(3);
                        cell.SetCellValue(0);
                        cell.CellStyle = styleCenterTwo;
                        eveYesterday = eveYesterday.AddDays(1);
                        rowIndex++;
                    }
                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("总计及均价：");
                    cell.CellStyle = stylePer1;
                    cell = row.CreateCell(1);
                    // The totals row repeats the current-week totals from table 0 rather than
                    // summing the daily rows above.
                    cell.SetCellValue(newTotalClick);
                    cell.CellStyle = stylePerRed;
                    cell = row.CreateCell(2);
                    cell.SetCellValue(newTotalCost);
                    cell.CellStyle = styleCenterRed;
                    cell = row.CreateCell(3);
                    cell.SetCellValue(newTotalClick == 0 ? 0 : newTotalCost / newTotalClick);
                    cell.CellStyle = styleCenterRed;
                    eveYesterday = eveYesterday.AddDays(1);
                    rowIndex++;

                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("二、本周点击单价趋势图");
                    cell.CellStyle = styleTitle1;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 7));
                    // RenderPictureToExcel advances rowIndex by 21 in total, so the next heading
                    // is created below the picture.
                    RenderPictureToExcel(workbook, sheet, filePath1, ref rowIndex);

                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("三、消费点击趋势");
                    cell.CellStyle = styleTitle1;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 7));
                    RenderPictureToExcel(workbook, sheet, filePath2, ref rowIndex);

                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("四、本周效果评估");
                    cell.CellStyle = styleTitle1;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 7));

                    rowIndex++;
                    row = sheet.CreateRow(rowIndex);
                    cell = row.CreateCell(0);
                    cell.SetCellValue("核心关键词");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(1);
                    cell.SetCellValue("本周平均单价(元)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(2);
                    cell.SetCellValue("上周平均单价(元)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(3);
                    cell.SetCellValue("本周消费额(元)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(4);
                    cell.SetCellValue("消费占比(%)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(5);
                    cell.SetCellValue("点击量(次)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(6);
                    cell.SetCellValue("展示量(次)");
                    cell.CellStyle = styleTitle2;
                    cell = row.CreateCell(7);
                    cell.SetCellValue("点击占比(%)");
                    cell.CellStyle = styleTitle2;

                    //核心关键词
                    for (int i = 0; i < ds.Tables[2].Rows.Count; i++)
                    {
                        // Each keyword row shows this week's and last week's average price (bzdj,
                        // szdj), cost, clicks and impressions, plus shares of the current week's
                        // totals.
                        DataRow rows = ds.Tables[2].Rows[i];
                        rowIndex++;
                        row = sheet.CreateRow(rowIndex);
                        cell = row.CreateCell(0);
                        cell.SetCellValue(rows["keyname"].ToString());
                        cell.CellStyle = stylePer1;
                        cell = row.CreateCell(1);
                        cell.SetCellValue(double.Parse(rows["bzdj"].ToString()));
                        cell.CellStyle = styleCenterTwo;
                        cell = row.CreateCell(2);
                        cell.SetCellValue(double.Parse(rows["szdj"].ToString()));
                        cell.CellStyle = styleCenterTwo;
                        cell = row.CreateCell(3);
                        cell.SetCellValue(rows["cost"].ToString());
                        cell.CellStyle = styleCenterTwo;
                        cell = row.CreateCell(4);
                        // Share of this week's total cost. For example, 30 out of 300 gives 0.1,
                        // which the percent style shows as 10.00%.
                        cell.SetCellValue(double.Parse(rows["cost"].ToString()) / newTotalCost);
                        cell.CellStyle = styleCenterPer;
                        cell = row.CreateCell(5);
                        cell.SetCellValue(rows["clicks"].ToString());
                        cell.CellStyle = styleCenter;
                        cell = row.CreateCell(6);
                        cell.SetCellValue(rows["imps"].ToString());
                        cell.CellStyle = styleCenter;
                        cell = row.CreateCell(7);
                        // Share of this week's total clicks, shown as a percentage in the same
                        // way.
                        cell.SetCellValue(double.Parse(rows["clicks"].ToString()) / newTotalClick);
                        cell.CellStyle = styleCenterPer;

                    }
                }

                // Widths are in 1/256 of a character, so 5888, 4096, 3584, 3072 and 2560 give
                // about 23, 16, 14, 12 and 10 characters.
                sheet.SetColumnWidth(0, 5888);
                sheet.SetColumnWidth(1, 4096);
                sheet.SetColumnWidth(2, 4096);
                sheet.SetColumnWidth(3, 3584);
                sheet.SetColumnWidth(4, 3072);
                sheet.SetColumnWidth(5, 2560);
                sheet.SetColumnWidth(6, 2560);
                sheet.SetColumnWidth(7, 3072);
                workbook.Write(ms);
                ms.Flush();
                // The position is reset so a reader starts at the first byte. Page_Load's ToArray
                // copies the whole buffer either way.
                ms.Position = 0;

                return ms;
            }
            catch (Exception ex)
            {

                // Logs the full exception text; the null return makes Page_Load write the error
                // message.
                LogInfo.WLlog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 加载图片到Excel
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="sheet"></param>
        /// <param name="picUrl"></param>
        /// <param name="rowIndex"></param>
        public void RenderPictureToExcel(HSSFWorkbook wb, ISheet sheet, string picUrl, ref int rowIndex)
        {
            // Moves past the heading row the caller just wrote, so the picture starts on the next
            // row.
            rowIndex++;
            //创建一个spreadsheet绘图工具
            var patriacrh = (HSSFPatriarch)sheet.CreateDrawingPatriarch();

            //创建图片位置并将图片放入到excel当中
            var anchor = new HSSFClientAnchor(200, 50, 0, 0, 0, rowIndex, 7, rowIndex + 18);
            // The picture moves with its cells when rows or columns are inserted, but keeps its
            // size.
            anchor.AnchorType = AnchorType.MoveDontResize;
            var picture = (HSSFPicture)patriacrh.CreatePicture(anchor, LoadImage(picUrl, wb));

            // The picture covers 18 rows, so skipping 20 leaves two blank rows before the caller's
            // next heading.
            rowIndex += 20;
        }
        /// <summary>
        ///  加载excel图片
        /// </summary>
        /// <param name="path"></param>
        /// <param name="wb"></param>
        /// <returns></returns>
        public static int LoadImage(string path, HSSFWorkbook wb)
        {
            // Reads the entire file into memory and registers it with the workbook. The returned
            // picture index is what CreatePicture needs.
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[file.Length];
                file.Read(buffer, 0, (int)file.Length);
                // The bytes are always declared as PNG, whatever the file actually contains.
                return wb.AddPicture(buffer, NPOI.SS.UserModel.PictureType.PNG);
            }
        }

        /// <summary>
        /// Returns the week-of-month of dt, counting weeks that start on Monday. When the 1st is a
        /// Sunday, the count is based on the days after the 1st, or on the previous month when dt
        /// is itself the 1st.
        /// </summary>
        public int GetWeekOfNow(DateTime dt)
        {

            int weekCount = 0;

            DateTime startMonth = new DateTime(dt.Year, dt.Month, 1);
            // DayOfWeek puts Sunday at 0 and Saturday at 6.
            int dayOfWeek = (int)startMonth.DayOfWeek;

            if (dayOfWeek != 0)
            {
                weekCount++;
                // The first week runs from the 1st to the first Sunday. For example, if the 1st is
                // a Wednesday (3), the first week has 5 days. Day 12 gives 1 + 7/7 = 2 with no
                // remainder, so week 2. Day 13 leaves remainder 1, so week 3. Day 3 gives -2/7 = 0
                // with remainder -2, so week 1.
                int days = 8 - dayOfWeek;                //第一个星期的天数   
                weekCount += (dt.Day - days) / 7; //按一个月四个星期天算，剩余几天就看余数来定了   
                if ((dt.Day - days) % 7 > 0)
                {
                    weekCount++;
                }
            }
            else if (dayOfWeek == 0 && DateTime.Compare(startMonth.Date, dt.Date) != 0)//这个月第一天是星期天  非1号  
            {
                weekCount++;
                // Here dayOfWeek is 0, so days is 8. Days 2 through 8 then fall in week 1, and day
                // 9 starts week 2.
                int days = 8 - dayOfWeek;                //第一个星期的天数   
                weekCount += (dt.Day - days) / 7; //按一个月四个星期天算，剩余几天就看余数来定了   
                if ((dt.Day - days) % 7 > 0)
                {
                    weekCount++;
                }
            }
            else  //这个月就是第一天  
            {
                // The 1st of a month that falls on Sunday takes the week number of the previous
                // month's last day. January steps back to 31 December of the prior year. The
                // recursion stops because a month's last day is never the 1st.
                if (dt.Month == 1)
                {
                    DateTime dtpLastMonth = new DateTime(dt.AddYears(-1).Year, 12, 31);
                    weekCount = GetWeekOfNow(dtpLastMonth);//年份正变  
                }
                else
                {
                    DateTime dtpLastMonth = new DateTime(dt.Year, dt.AddMonths(-1).Month, DateTime.DaysInMonth(dt.Year, dt.AddMonths(-1).Month));
                    weekCount = GetWeekOfNow(dtpLastMonth);
                }
            }
            return weekCount;

        }
}
}
