/*
 * Static helpers for a web layer: they turn a DataSet into a hand-built JSON envelope with result,
 * msg and datalist keys, shorten text either by GB2312 byte width or by character count, and build
 * HTML star-rating spans from an integer count. GetJsonByDataset passes every cell through
 * ObjToStr. The other methods stand alone, and no state is shared between calls.
 */
using System.Text;
using System.Data;

namespace SydeRa
{
    /// <summary>
    /// Holds no fields, and every member is static, so calls can come in any order.
    /// </summary>
    public class COM_App_Class
    {
        #region JSON转换
        /// <summary>
        //数据集转json
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <returns></returns>
        public static string GetJsonByDataset(DataSet ds)
        {
            // Only the first table's row count is checked, so later empty tables are allowed and
            // simply add nothing. The failure reply has result -1 and no datalist key.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return "{\"result\":\"-1\",\"msg\":\"未查询到数据\"}";
            }
            StringBuilder JsonString = new StringBuilder();
            // Every value is written as a JSON string, numbers included, because each cell goes
            // through ObjToStr. For example, a row with Id=5 and Name=a"b becomes
            // {"id":"5","name":"a\"b"}.
            JsonString.Append("{\"result\":\"1\",\"msg\":\"获取成功\",\"datalist\":[");
            foreach (DataTable table in ds.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    JsonString.Append("{");
                    for (int i = 0; i < row.Table.Columns.Count; i++)
                    {
                        // The \r and \n replacement runs on the whole builder after each column is
                        // appended, so each line break is written as its JSON escape.
                        // Column names are lowercased, so two columns differing only in case
                        // become duplicate keys.
                        JsonString.AppendFormat("\"{0}\":\"{1}\",", row.Table.Columns[i].ColumnName.ToLower().Replace("\\", "\\\\").Replace("\"", "\\\""), ObjToStr(row[i]).Replace("\\", "\\\\").Replace("\"", "\\\"")).Replace("\r", "\\r").Replace("\n", "\\n");
                    }
                    // Removes the comma after this row's last name/value pair. LastIndexOf
                    // searches the whole text built so far, not just this row.
                    JsonString.Remove(JsonString.ToString().LastIndexOf(','), 1);
                    JsonString.Append("},");
                }
            }
            // Drops the comma after the last row object; the rows of every table share the one datalist.
            JsonString.Remove(JsonString.ToString().LastIndexOf(','), 1);
            JsonString.Append("],");
            // Drops the trailing comma after the datalist before the outer object is closed.
            JsonString.Remove(JsonString.ToString().LastIndexOf(','), 1);
            JsonString.Append("}");

            return JsonString.ToString();

        }
        /// <summary>
        /// 对象转换为string
        /// </summary>
        /// <param name="ob">对象</param>
        /// <returns></returns>
        public static string ObjToStr(object ob)
        {
            // Null returns an empty string. DBNull.Value's ToString also gives an empty string, so
            // database nulls appear as "" in the JSON.
            if (ob == null) return string.Empty;
            return ob.ToString();
        }
        #endregion

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str">需要截取的字符串</param>
        /// <param name="strlen">需要截取的长度（汉字算两个长度）</param>
        /// <param name="end">截取后加字符结尾表示</param>
        /// <returns></returns>
        public static string cutStr(string str, int strlen, string end)
        {

            //去掉html中的换行
            str = str.Replace("\r", "").Replace("\n", "");
            // str must be non-null because Replace is called on it first. In GB2312 an ASCII
            // character takes one byte and a Chinese character two, which is how strlen measures
            // width.
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("gb2312");
            byte[] strByte = encoding.GetBytes(str);
            // Text that already fits is returned without the end marker, though its line breaks
            // are still removed.
            if (strByte.Length <= strlen) return str;

            // The decoded prefix is used only for its character count, and the result is then cut
            // from the original string. For example, "ab中文" is 6 bytes; with strlen 3 the cut
            // falls inside 中, a fallback character may stand in for the half byte pair, and the
            // result becomes "ab中" plus end.
            string cutstr = encoding.GetString(strByte, 0, strlen);
            cutstr = str.Substring(0, cutstr.Length) + end; //使结尾显示为...
            return cutstr;
        }
        /// <summary>
        /// 取标题
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Get_Substring(string str)
        {
            // str must be non-null. Strings of up to 10 characters come back whole, while longer
            // ones keep 8 characters plus "...". An 11-character title therefore yields 8 + 3 = 11
            // characters.
            if (str.Length > 10)
                return str.Substring(0, 8) + "...";
            else
                return str;
        }
        //获取信息表星级数
        public static string Get_DataNew_String(int count, int sechiid)
        {
            // Sechiid 132 uses its own scales, chosen by ranges and exact values of count.
            if (sechiid == 132)
            {
                // Negative counts also enter this branch and reach the default case.
                if (count < 11)
                {
                    // Counts 0 to 10 fill five stars in half steps: new-orange marks a full star
                    // and new-ban a half. For example, count 7 gives three orange, one half and
                    // one empty.
                    switch (count)
                    {
                        case 0:
                            return "<span class='starts mrt10'><a/><a/><a/><a/><a/></span>";
                        case 1:
                            return "<span class='starts mrt10'><a  class='new-ban'/><a/><a/><a/><a/></span>";

                        case 2:
                            return "<span class='starts mrt10'><a  class='new-orange'/><a/><a/><a/><a/></span>";
                        case 3:
                            return "<span class='starts mrt10'><a  class='new-orange'/><a  class='new-ban'/><a/><a/><a/></span>";
                        case 4:
                            return "<span class='starts mrt10'><a  class='new-orange'></a><a  class='new-orange'></a><a/><a/><a/></span>";
                        case 5:
                            return "<span class='starts mrt10'><a  class='new-orange'/><a class='new-orange'/><a class='new-ban'/><a/><a/></span>";

                        case 6:
                            return "<span class='starts mrt10'><a  class='new-orange' /><a  class='new-orange' /><a class='new-orange' /><a/><a/></span>";
                        case 7:
                            return "<span class='starts mrt10'><a  class='new-orange'/><a class='new-orange'/><a class='new-orange'/><a  class='new-ban'/><a/></span>";

                        case 8:
                            return "<span class='starts mrt10'><a  class='new-orange' /><a  class='new-orange' /><a class='new-orange' /><a class='new-orange' /><a/></span>";
                        case 9:
                            return "<span class='starts mrt10'><a  class='new-orange'/><a class='new-orange'/><a class='new-orange'/><a class='new-orange'/><a  class='new-ban'/></span>";

                        case 10:
                            return "<span class='starts mrt10'><a  class='new-orange' /><a  class='new-orange' /><a class='new-orange' /><a class='new-orange' /><a class='new-orange' /></span>";

                        // Only negative counts get here, and they show one orange of three
                        // markers.
                        default:
                            return "<span class='starts'  ><a  class='start-orange'></a><a></a><a></a></span>";
                    }
                }
                else if (count == 11)
                {
                    // Counts 11, 12 and 13 each show one of three markers, coloured green, orange
                    // and gray in that order.
                    return " <span class='starts mrt10' ><a  class='start-green'></a><a></a><a ></a></span>";
                }
                else if (count == 12)
                {
                    return "<span class='starts'  ><a  class='start-orange'></a><a></a><a></a></span>";
                }
                else if (count == 13)
                {
                    return "<span class='starts'  ><a  class='start-gray'></a><a></a><a></a></span>";
                }
                else if (count == 21)
                {
                    // Counts 21 and 23 fill two of three markers, and count 30 fills all three.
                    return "<span class='starts'  ><a  class='start-green'></a><a  class='start-green'></a><a></a></span>";
                }
                else if (count == 23)
                {
                    return "<span class='starts'  ><a  class='start-orange'></a><a  class='start-orange'></a><a></a></span>";
                }
                else if (count == 30)
                {
                    return "<span class='starts'  ><a  class='start-orange'></a><a  class='start-orange'></a><a  class='start-orange'></a></span>";
                }
                else if (count >= 40)
                {
                    // Counts of 40 and above show a text span with a tooltip instead of markers.
                    return "<span class='starts'  title='数据过早，需要更新同步新的数据'>需同步新数据</span>";
                }
            }
            else
            {
                // Any other sechiid shows count green stars out of five, for counts 1 to 5.
                switch (count)
                {
                    case 1:
                        return "<span class='starts'><a  class='start-green'></a><a ></a><a ></a><a ></a><a ></a></span>";
                    case 2:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a ></a><a ></a><a ></a></span>";
                    case 3:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a ></a><a ></a></span>";
                    case 4:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a ></a></span>";
                    case 5:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a class='start-green'></a></span>";
                }
            }
            // Reached when sechiid is 132 and count is 14–20, 22, 24–29 or 31–39, or for other
            // sechiid values with count outside 1–5. Callers then get an empty string.
            return "";
        }
    }
}
