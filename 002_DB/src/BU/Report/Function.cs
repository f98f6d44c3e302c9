/*
 * Static helpers for report pages: parsing date ranges, mapping numeric metric codes to column
 * keys and display labels, formatting numbers and durations, picking a chart step width, building
 * Flash chart markup and chart XML from a DataTable, and streaming HTML tables to the browser as
 * Excel downloads. The methods keep no shared state; getChartxml calls MySubString and
 * FormatFloat, and the column keys returned by GetTargetValue and GetTargetName are the same
 * sortField values that getChartxml branches on. The three Excel methods write to
 * HttpContext.Current.Response and end it, so they need a live request and must be the last step
 * of request handling.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.Linq;
using DB.Lib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

namespace DB.BU.Report
{
    /// <summary>
    /// Holds no fields; every member is static and can be called without an instance.
    /// </summary>
    public class Function
    {

        /// <summary>
        /// 解析日期区间字符串
        /// </summary>
        /// <param name="datestr"></param>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        public static void FormartDate(string datestr, out DateTime sdate, out DateTime edate)
        {
            // Empty parts are removed, so "A--" yields one part and is treated like a single date;
            // with more than two parts only the first two are read.
            string[] arr = datestr.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            // A single part that parses gives a one-day range (end equals start); a single part
            // that fails to parse falls through to the else branch and ends up as the current
            // time.
            if (arr.Length == 1 && DateTime.TryParse(arr[0], out sdate))
            {
                edate = sdate;
            }
            else
            {
                // The empty body is enough because TryParse has already assigned both out values;
                // if either parse fails, both are overwritten with the current time below, even
                // when the first one succeeded.
                if (arr.Length > 1 && DateTime.TryParse(arr[0], out sdate) && DateTime.TryParse(arr[1], out edate))
                {
                }
                else
                {
                    sdate = DateTime.Now;
                    edate = DateTime.Now;
                }
            }
        }

        public static string GetSearchEnginName(int seId)
        {
            // Only ids 131 and 132 have names; any other id yields an empty string.
            switch (seId)
            {
                case 131:
                    return "谷歌";
                case 132:
                    return "百度";
                default:
                    return "";
            }
        }



        /// <summary>
        /// 獲得截取有"..."符號結尾的字符串
        /// </summary>
        /// <param name="oriString">原始字符串</param>
        /// <param name="length">截取長度</param>
        /// <returns></returns>
        public static string MySubString(string oriString, int length)
        {
            // The cut keeps exactly length characters and then adds "...", so the result is length
            // + 3 characters long; "abcdef" with length 3 becomes "abc...", and strings no longer
            // than length come back unchanged.
            if (oriString.Length > length)
            {
                oriString = oriString.Substring(0, length);
                oriString += "...";
            }
            return oriString;
        }

        /// <summary>
        /// 得到对应的SEMComReportField的成员集合
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string GetTargetValue(int values)
        {
            // Maps codes 1 to 6 to the column keys that getChartxml recognises as sort fields; any
            // other code yields an empty string. GetTargetName(int) uses the same numbering for
            // display labels.
            switch (values)
            {
                case 1:
                    return "clicks";
                case 3:
                    return "cost";
                case 6:
                    return "imps";
                case 4:
                    return "ctr";
                case 2:
                    return "cpc";
                case 5:
                    return "pos";
                default:

                    return "";
            }
        }

        public static string GetTargetName(SEMComReportField field)
        {
            string result = "";
            // Only five members are mapped; 平均排名 and any other member leave result as an empty
            // string.
            switch (field)
            {

                case SEMComReportField.点击量:
                    result = "clicks";
                    break;
                case SEMComReportField.花费:
                    result = "cost";
                    break;
                case SEMComReportField.平均CPC:
                    result = "cpc";
                    break;
                case SEMComReportField.平均CTR:
                    result = "ctr";
                    break;
                case SEMComReportField.展示量:
                    result = "imps";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 得到对应的SEMComReportField的成员集合
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string GetTargetName(int values)
        {
            // Concatenating an enum with a string uses the member's name, so code 1 yields the 点击量
            // name followed by its unit "(次)"; code 5 has no unit, and unknown codes give an empty
            // string.
            switch (values)
            {
                case 1:
                    return SEMComReportField.点击量 + "(次)";
                case 3:
                    return SEMComReportField.花费 + "(元)";
                case 6:
                    return SEMComReportField.展示量 + "(次)";
                case 4:
                    return SEMComReportField.平均CTR + "(%)";
                case 2:
                    return SEMComReportField.平均CPC + "(元)";
                case 5:
                    return SEMComReportField.平均排名.ToString();
                default:

                    return "";
            }
        }


        public static double GetSize(List<double> mydata, double midData, int cnt)
        {
            // -1 marks empty or missing input, so callers can tell it apart from a computed width.
            if (mydata == null || mydata.Count == 0)
            {
                return -1;
            }
            double len = mydata.Count;
            // flag is the number of steps on each side of midData, found by integer division, so
            // cnt 5 gives 2.
            int flag = cnt / 2;
            if (len == 1)
                return mydata[0] / flag;

            // Sorts the caller's list in place; the two scans below rely on ascending order.
            mydata.Sort();
            double midThis;
            double maksize = 0;
            double minsize = 0;
            int i = 0;
            // Scanning upward finds the smallest value above midData, and the downward scan below
            // finds the largest value beneath it.
            for (; i < len; i++)
            {
                if (mydata[i] > midData)
                {
                    maksize = mydata[i];
                    break;
                }
            }
            for (i = (int)len - 1; i >= 0; i--)
            {
                if (mydata[i] < midData)
                {
                    minsize = mydata[i];
                    break;
                }
            }
            // A side with no values beyond midData gets MaxValue so that Math.Min picks the other
            // side; if neither side has one, gap stays MaxValue and the start width becomes 0.
            double lowGap = mydata[0] < midData ? midData - minsize : double.MaxValue;
            double highGap = mydata[(int)len - 1] > midData ? maksize - midData : double.MaxValue;
            double gap = Math.Min(lowGap, highGap);
            // The start width is the distance to the nearest neighbour of midData, divided into
            // flag steps. Each growth step adds 20% of that width.
            double across = (gap == double.MaxValue ? 0 : gap) / flag;
            double across1 = across * 0.2;
            double size = across;
            midThis = size * flag;
            // len is a double, so Count / len is a real fraction rather than an integer division.
            // rat is the share of values within flag steps of midData.
            double rat = mydata.FindAll(a => a <= midData + midThis && a >= midData - midThis).Count / len;
            int cnt1 = 0;
            double ess = 0.1;
            // The width grows until at least 70% of the values fall within the band. Example:
            // {0,5,15,17,40}, midData 10, cnt 2 gives flag 1 and neighbours 5 and 15, so gap 5 and
            // a start width of 5 that covers 5 and 15 (0.4). Steps of 1 follow; width 7 covers
            // three values (0.6), and width 10 covers 0, 5, 15 and 17 (0.8), so 10 is returned.
            while (rat < 0.7)
            {
                // Every 20 small steps, the width also tries an extra 10% jump. If the coverage
                // then goes above 0.8, the jump is taken back; if the coverage lands between 0.7
                // and 0.8, the loop stops at once.
                if (cnt1 >= 20)
                {
                    cnt1 = 0;
                    double cha = size * ess;
                    size += cha;
                    midThis = size * flag;
                    rat = mydata.FindAll(a => a <= midData + midThis && a >= midData - midThis).Count / len;
                    if (rat > 0.7999999999999999)
                    {
                        size -= cha;
                    }
                    else if (rat >= 0.7)
                    {
                        break;
                    }
                }
                size += across1;
                midThis = size * flag;
                rat = mydata.FindAll(a => a <= midData + midThis && a >= midData - midThis).Count / len;
                cnt1++;
            }
            return size;
        }

        /// <summary>
        /// 显示Flash图表
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="saveFuncion"></param>
        /// <param name="name"></param>
        /// <param name="pieType"></param>
        /// <param name="data"></param>
        /// <param name="title"></param>
        /// <param name="dateStr"></param>
        /// <param name="dirF"></param>
        /// <returns></returns>
        public static string RenderMyFlash(int width, int height, string saveFuncion, string name, string pieType, string data, string title, string dateStr, string dirF)
        {
            // Data with at most one non-empty "|"-separated part shows a placeholder image instead
            // of a chart. For example, "a|" gives the image and "a|b" gives the chart.
            if (data == "|" || data.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Length<=1)
            {
                return "<div class='alignC'><img src='../images/wu.jpg'/></div>";
            }
            // Title and date are added as extra FlashVars pairs before encoding, so they are
            // attribute-encoded together with the data.
            data += "&mytitle=" + title + "&mydate=" + dateStr;
            // Only data and name go through HtmlAttributeEncode. width, height, pieType and dirF
            // are inserted as given.
            data = HttpUtility.HtmlAttributeEncode(data);
            name = HttpUtility.HtmlAttributeEncode(name);
            // The object params and the embed element repeat the same movie path, size, name and
            // FlashVars. A change to one must be made to the other as well.
            string b =
                "<div class='alignC'><object classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000' id='" + name + "'  width='" + width + "' height='" + height + "' codebase='http://fpdownload.macromedia.com/get/flashplayer/current/swflash.cab'><param name='movie' value='" + dirF + "Charts/" + pieType + ".swf' /><param name='quality' value='high' /><param name='bgcolor' value='#ffffff' /><param name='wmode' value='Opaque'><param name='FlashVars' value='mydata=" + data + "' /><embed src='" + dirF + "Charts/" + pieType + ".swf' wmode='opaque' quality='high' bgcolor='#ffffff' width='" + width + "' height='" + height + "' name='" + name + "' FlashVars='mydata=" + data + "'  align='middle' play='true' loop='false' quality='high'  type='application/x-shockwave-flash' pluginspage='http://www.adobe.com/go/getflashplayer'> </embed> </object></div>";
            return b;
        }

        public static string getChartxml(DataTable dt, string sortField, SEMSortFeild ssf)
        {
            // The row count chooses how short the bar labels are cut further down.
            int dtcnt = dt.Rows.Count;
            StringBuilder str = new StringBuilder();
            str.Append("");

            // Sort fields plan, idea, group or empty produce no graph and the method returns an
            // empty string.
            if (sortField != "plan" && sortField != "idea" && sortField != "group" && sortField != "")
            {
                // Concatenation renders ssf by its enum member name in the caption.
                str.Append("<graph caption='" + ssf + "效果对比' xAxisName='' yAxisName='' AlternateHGridColor='0e90ce' baseFontSize='13' formatNumberScale='0' animation='0' chartTopMargin='2' showCanvasBase='0' canvasBorderThickness='1' showColumnShadow='0'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBorderColor='cccccc' formatNumber='1' ");
                // Money fields get two decimals and a currency prefix; the rate fields below get
                // two decimals and a percent suffix.
                if (sortField == "cpc" || sortField == "cost")
                    str.Append(" divLineDecimalPrecision='2' limitsDecimalPrecision='2' decimalPrecision='2' numberPrefix='￥'");
                if (sortField == "newvisitrate" || sortField == "bouncerate")
                    str.Append(" numberSuffix='%' divLineDecimalPrecision='2' limitsDecimalPrecision='2' decimalPrecision='2' ");

                // cnt ends as the largest sortField value among the first ten rows, the same rows
                // that are charted. Empty cells count as 0, and a maximum of 0 or less leaves cnt
                // at 0.
                double cnt = 0;//最上的数值
                int i = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    double tmp = Convert.ToString(dr[sortField]) == "" ? 0 : Convert.ToDouble(dr[sortField]);

                    if (i <= 10)
                    {

                        if (tmp > cnt)
                            cnt = tmp;
                    }
                    i++;
                }
                // The axis top is padded by one step of the maximum's magnitude, so 234 becomes
                // 334. Rate fields below 10 get a fixed 100, because their stored fractions are
                // charted times 100. At 1,000,000 and above no maximum is set.
                if (cnt == 0) str.Append(" yAxisMaxValue='5'");

                if (cnt < 10 && cnt != 0)
                {
                    if (sortField == "newvisitrate" || sortField == "bouncerate")
                        str.Append("yAxisMaxValue='100' ");
                    else str.AppendFormat(" yAxisMaxValue='{0}'", cnt + 1);
                }
                if (cnt >= 10 && cnt < 100) str.AppendFormat(" yAxisMaxValue='{0}'", cnt + 10);
                if (cnt >= 100 && cnt < 1000) str.AppendFormat(" yAxisMaxValue='{0}'", cnt + 100);
                if (cnt >= 1000 && cnt < 10000) str.AppendFormat(" yAxisMaxValue='{0}'", cnt + 1000);
                if (cnt >= 10000 && cnt < 100000) str.AppendFormat(" yAxisMaxValue='{0}'", cnt + 10000);
                if (cnt >= 100000 && cnt < 1000000) str.AppendFormat(" yAxisMaxValue='{0}'", cnt + 10000);


                // The attribute list closes here, and one set element is added for each of the
                // first ten rows.
                str.Append(">");
                int index = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    index++;
                    if (index <= 10)
                    {
                        // visits, pageav, newvisitrate, bouncerate and cost are read for every
                        // row, whatever the sort field, so the table must have these columns.
                        // pageav and the two rates are converted without an empty check, so they
                        // need numeric values. cpc is optional and defaults to 0 when the column
                        // is missing.
                        int visits = dr["visits"].ToString() == "" ? 0 : Convert.ToInt32(dr["visits"]);
                        string Pageav = FormatFloat(Convert.ToDouble(dr["pageav"]));
                        double Newvisitrate = Convert.ToDouble(dr["newvisitrate"]);
                        double Bouncerate = Convert.ToDouble(dr["bouncerate"]);
                        double cpcValue = 0;
                        if (dt.Columns.IndexOf("cpc") != -1)
                            cpcValue = dr["cpc"].ToString() == "" ? 0 : Convert.ToDouble(dr["cpc"]);
                        double costValue = dr["cost"].ToString() == "" ? 0 : Convert.ToDouble(dr["cost"]);
                        // The label is the first column cut to 3 characters when there are 10 or
                        // more rows, or 5 otherwise, plus "..."; the full text goes into
                        // hoverText.
                        string setName = HttpUtility.HtmlAttributeEncode(MySubString(dr[0].ToString(), (dtcnt >= 10 ? 3 : 5)));
                        string hoverText = HttpUtility.HtmlAttributeEncode(dr[0].ToString());
                        // The value column follows sortField. Any field not matched by the earlier
                        // branches, including bouncerate, falls to the last branch. Rates are
                        // multiplied by 100 to match the '%' suffix.
                        if (sortField == "cpc")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}' />", setName, cpcValue, hoverText);
                        else if (sortField == "cost")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, costValue, hoverText);
                        else if (sortField == "clicks")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, dr["clicks"], hoverText);
                        else if (sortField == "imps")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, dr["imps"], hoverText);
                        else if (sortField == "ctr")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, dr["ctr"], hoverText);
                        else if (sortField == "pos")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, dr["pos"], hoverText);
                        else if (sortField == "visits")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, visits, hoverText);
                        else if (sortField == "pageav")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, Pageav, hoverText);
                        else if (sortField == "timeav")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, dr["timeav"], hoverText);
                        else if (sortField == "newvisitrate")
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, (Newvisitrate * 100), hoverText);
                        else
                            str.AppendFormat("<set name='{0}' value='{1}' color='5d53cf' hoverText='{2}'/>", setName, (Bouncerate * 100), hoverText);
                    }
                }
                str.Append("</graph>");
            }
            return str.ToString();
        }

        /// <summary>
        /// 用逗号隔开显示，没有小数点
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static string FormatInt(int i)
        {
            // "N0" adds the culture's group separators and rounds away decimals; 1234567 becomes
            // 1,234,567 with comma grouping.
            return i.ToString("N0");
        }
        /// <summary>
        /// 有小数点，两位小数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatFloat(float f)
        {
            // "F" uses the culture's default number of decimals, which is 2 in the invariant
            // culture, so 3.14159 becomes 3.14.
            return f.ToString("F");
        }
        /// <summary>
        /// 有小数点，两位小数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatFloat(double f)
        {
            return f.ToString("F");
        }
        /// <summary>
        /// 格式化数为百分数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatPercent(float f)
        {
            // "P" multiplies by 100 and adds the culture's percent sign, so 0.1234 is shown as
            // 12.34 plus that sign.
            return f.ToString("P");
        }
        /// <summary>
        /// 格式化数为百分数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static string FormatPercent(double f)
        {
            return f.ToString("P");
        }
        /// <summary>
        /// 秒数转为 时分秒
        /// </summary>
        /// <param name="i">秒</param>
        /// <returns></returns>
        public static string FormatHMS(int i)
        {
            // Hours are not wrapped at 24. 3725 gives 01:02:05 and 90000 gives 25:00:00; D2 only
            // pads to at least two digits.
            int hours = i / 3600;
            int temp = i % 3600;
            int minis = temp / 60;
            int second = temp % 60;

            return hours.ToString("D2") + ":" + minis.ToString("D2") + ":" + second.ToString("D2");
        }

        /// <summary>
        /// 得到排序的标记符号
        /// </summary>
        /// <param name="sst"></param>
        /// <returns></returns>
        public static string GetSortMark(SEMSortType sst)
        {
            // Any value other than 升序 gets the down arrow.
            if (sst == SEMSortType.升序)
                return " ↑";
            else
                return " ↓";
        }
        /// <summary>
        /// 导出Excel文件
        /// </summary>
        /// <param name="table">数据</param>
        /// <param name="fileName">文件名</param>
        /// <param name="columsCount">列数</param>
        /// <param name="title">表格标题</param>
        public static void GetExcel(DataTable table, string fileName, int columsCount, string title)
        {
            StringBuilder strB = new StringBuilder();

            try
            {
                // The output is an HTML table that Excel opens. The meta tag and the response
                // encoding below both declare GB2312 so the two agree.
                strB.AppendLine("<META http-equiv=Content-Type content='text/html; charset=gb2312'>");
                strB.AppendLine("<table cellspacing=\"0\" cellpadding=\"5\" rules=\"all\" border=\"1\">");
                // The title cell spans columsCount, which is passed separately from the table's
                // real column count.
                strB.AppendLine("<tr style=\"text-align:center\"><td  style=\"color:#800080;font-size:x-large\" colspan='" + columsCount + "'>" + HttpUtility.HtmlEncode(title) + "</td></tr>");
                strB.AppendLine("<tr style=\"font-weight:bold;white-space:nowrap; text-align:center\">");
                int i = 0;
                for (; i < table.Columns.Count; i++)
                {
                    strB.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(table.Columns[i].ColumnName));
                }

                strB.AppendLine("</tr>");
                foreach (DataRow rows in table.Rows)
                {
                    strB.Append("<tr>");
                    for (i = 0; i < table.Columns.Count; i++)
                    {
                        strB.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(Convert.ToString(rows[i])));
                    }
                    strB.AppendLine("</tr>");

                }

                strB.AppendLine("</table>");
                // Clear drops anything already buffered for this response, so only the table is
                // sent.
                System.Web.HttpContext.Current.Response.Clear();
                System.Web.HttpContext.Current.Response.Buffer = true;
                System.Web.HttpContext.Current.Response.Charset = "GB2312";
                // The file name is URL-encoded as UTF-8 and gets today's short date in parentheses
                // plus ".xls". The attachment disposition makes the browser download it.
                fileName = HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment;filename=" + fileName + "(" + DateTime.Today.ToShortDateString() + ").xls");
                System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                System.Web.HttpContext.Current.Response.ContentType = "application/ms-excel";
            }
            catch (Exception)
            {

            }
            // If any step in the try throws, the empty catch drops the exception and whatever
            // markup was built is still written, possibly without the headers. End lies outside
            // the try, so what it raises to stop the request reaches the caller and no code after
            // this call runs.
            System.Web.HttpContext.Current.Response.Write(strB.ToString());
            System.Web.HttpContext.Current.Response.End();
        }
        /// <summary>
        /// 导出Excel文件
        /// </summary>
        /// <param name="strTable">表格行的HTML</param>
        /// <param name="fileName">文件名</param>
        public static void GetExcelStr(string strTable, string fileName)
        {
            StringBuilder strB = new StringBuilder();

            try
            {
                strB.AppendLine("<META http-equiv=Content-Type content='text/html; charset=gb2312'>");
                strB.AppendLine("<table cellspacing=\"0\" cellpadding=\"5\" rules=\"all\" border=\"1\">");
                // Opening and closing anchor tags are removed but their inner text stays, so
                // linked cells become plain text. strTable is expected to hold rows only, because
                // the table element is added around it.
                strTable = Regex.Replace(strTable, @"</?a[^>]*>", "", RegexOptions.IgnoreCase);
                strB.AppendLine(strTable);
                strB.AppendLine("</table>");
                System.Web.HttpContext.Current.Response.Clear();
                System.Web.HttpContext.Current.Response.Buffer = true;
                System.Web.HttpContext.Current.Response.Charset = "GB2312";
                fileName = HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                // Unlike GetExcel, the disposition is inline and the content type is the
                // vnd.ms-excel form.
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "inline;filename=" + fileName + "(" + DateTime.Today.ToShortDateString() + ").xls");
                System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                System.Web.HttpContext.Current.Response.ContentType = "application/vnd.ms-excel;Charset='gb2312'";
            }
            catch (Exception)
            {

            }
            System.Web.HttpContext.Current.Response.Write(strB.ToString());
            System.Web.HttpContext.Current.Response.End();
        }
        /// <summary>
        /// Same flow as GetExcelStr, but no table element is added around the input, so strTable
        /// must hold its own complete table markup.
        /// </summary>
        public static void GetExcelStr2(string strTable, string fileName)
        {
            StringBuilder strB = new StringBuilder();

            try
            {
                strB.AppendLine("<META http-equiv=Content-Type content='text/html; charset=gb2312'>");
                strTable = Regex.Replace(strTable, @"</?a[^>]*>", "", RegexOptions.IgnoreCase);
                strB.AppendLine(strTable);
                System.Web.HttpContext.Current.Response.Clear();
                System.Web.HttpContext.Current.Response.Buffer = true;
                System.Web.HttpContext.Current.Response.Charset = "GB2312";
                fileName = HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8);
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "inline;filename=" + fileName + "(" + DateTime.Today.ToShortDateString() + ").xls");
                System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                System.Web.HttpContext.Current.Response.ContentType = "application/vnd.ms-excel;Charset='gb2312'";
            }
            catch (Exception)
            {

            }
            System.Web.HttpContext.Current.Response.Write(strB.ToString());
            System.Web.HttpContext.Current.Response.End();
        }

    }
}
