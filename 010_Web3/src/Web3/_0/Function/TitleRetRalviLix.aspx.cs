/*
 * Serves a page whose public methods are exposed to browser script through AjaxPro, mostly by
 * handing the arguments straight to static DBkeyword calls. Each such method catches any
 * exception, logs only its message through LogInfo.WLlog and returns a fixed fallback (empty
 * string, false, 0, "0" or a message string), so the client never sees the exception.
 * GetTitleInfoList and TJTitleCFB both read the account's "pos" setting from getSysCFB first and
 * pass it on to their queries. Results go back as HTML fragments, "$$$"-separated strings or a
 * hand-built JSON-style object, which the calling script must split or parse in the same shape.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB;
using DB.Common;
using DB.BU;
using DB.Lib;

namespace Web3._0.Function
{
    public class TitleRetRalviLix : System.Web.UI.Page
    {
        protected SetSysChongFB SetSysChongFB1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers this page type with AjaxPro on every load so the client-side proxies for
            // the AjaxMethod-marked methods exist; without it, script calls to those methods have
            // nothing to reach.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TitleRetRalviLix));
        }
        #region 网宣邦重发规则
        [AjaxPro.AjaxMethod]
        public string GetTitleInfoList(string titleName, string queType, string classType, string statusType, string qscore, string pageindex, string pSize, string guizeType, string accountid)
        {
            try
            {
                // Takes "pos" from the first row of the account's settings; if the settings table
                // is empty this throws, and the catch returns "" for the whole list.
                string type = DBkeyword.getSysCFB(accountid).Tables[0].Rows[0]["pos"].ToString();
                // Expected shape: Tables[0] holds one row per title and Tables[1] holds the value
                // appended after "$$$" at the end.
                DataSet ds = DBkeyword.GetTitleInfoList(titleName, queType, classType, statusType, qscore, pageindex, pSize, guizeType, accountid, type);
                StringBuilder sb = new StringBuilder("");
                // Lock icon appended after the time only for rows whose type is "2".
                string str = "<img src='../images/icon-lock.jpg'>";
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // Row type selects the display: "0" gives a placeholder time and no
                            // rule, "1" a fixed label, any other value the fixed-time text built
                            // below, although the date is only computed when the type is exactly
                            // "2".
                            string typefu = ds.Tables[0].Rows[i]["type"].ToString();
                            string date = "";
                            // The account's pos rotates which of parttime1..3 counts as today,
                            // tomorrow and the day after: pos "1" reads 1,2,3; pos "2" reads
                            // 2,3,1; any other pos reads 3,1,2. The first non-empty column wins;
                            // e.g. with pos "2", an empty parttime2 and parttime3 "2020-01-01
                            // 08:15:00" show "明天 08:15:00". The last column is parsed without an
                            // emptiness check, so if all three are empty DateTime.Parse throws and
                            // the whole call returns "".
                            if (typefu == "2")
                            {
                                if (type == "1")
                                {
                                    if (ds.Tables[0].Rows[i]["parttime1"] != null && ds.Tables[0].Rows[i]["parttime1"].ToString() != "")
                                    {
                                        date = "今天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime1"].ToString()).ToString("HH:mm:ss");
                                    }
                                    else if (ds.Tables[0].Rows[i]["parttime2"] != null && ds.Tables[0].Rows[i]["parttime2"].ToString() != "")
                                    {
                                        date = "明天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime2"].ToString()).ToString("HH:mm:ss");
                                    }
                                    else
                                    {
                                        date = "后天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime3"].ToString()).ToString("HH:mm:ss");
                                    }
                                }
                                else if (type == "2")
                                {
                                    if (ds.Tables[0].Rows[i]["parttime2"] != null && ds.Tables[0].Rows[i]["parttime2"].ToString() != "")
                                    {
                                        date = "今天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime2"].ToString()).ToString("HH:mm:ss");
                                    }
                                    else if (ds.Tables[0].Rows[i]["parttime3"] != null && ds.Tables[0].Rows[i]["parttime3"].ToString() != "")
                                    {
                                        date = "明天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime3"].ToString()).ToString("HH:mm:ss");
                                    }
                                    else
                                    {
                                        date = "后天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime1"].ToString()).ToString("HH:mm:ss");
                                    }
                                }
                                else
                                {
                                    if (ds.Tables[0].Rows[i]["parttime3"] != null && ds.Tables[0].Rows[i]["parttime3"].ToString() != "")
                                    {
                                        date = "今天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime3"].ToString()).ToString("HH:mm:ss");
                                    }
                                    else if (ds.Tables[0].Rows[i]["parttime1"] != null && ds.Tables[0].Rows[i]["parttime1"].ToString() != "")
                                    {
                                        date = "明天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime1"].ToString()).ToString("HH:mm:ss");
                                    }
                                    else
                                    {
                                        date = "后天 " + DateTime.Parse(ds.Tables[0].Rows[i]["parttime2"].ToString()).ToString("HH:mm:ss");
                                    }
                                }
                            }

                            string classNames = "";
                            if (int.Parse(ds.Tables[0].Rows[i]["classcount"].ToString()) > 1)
                            {
                                DataSet dsclass = DBkeyword.GetCFBClass(ds.Tables[0].Rows[i]["realid"].ToString());
                                for (int k = 0; k < dsclass.Tables[0].Rows.Count; k++)
                                {
                                    classNames += "&nbsp;" + HttpUtility.HtmlEncode(dsclass.Tables[0].Rows[k][0].ToString()) + "<br/>";
                                }
                            }


                            sb.Append("<tr>");
                            // Every checkbox shares the name chkListCfb with the title's realid as
                            // its value, so the page script can collect the checked ids by name.
                            sb.Append(" <td style='padding: inherit; text-align: center;'>").Append("<input type='checkbox' name='chkListCfb' value='" + ds.Tables[0].Rows[i]["realid"] + "'/>").Append("</td>");
                            sb.Append("<td>&nbsp;" + ds.Tables[0].Rows[i]["realid"] + "</td>");
                            sb.Append("<td>&nbsp;" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["title"].ToString()) + "</td>");
                            // qscore picks the star image by file name; e.g. qscore 3 renders
                            // /images/3start.gif.
                            sb.Append("<td>&nbsp;<img src='/images/" + ds.Tables[0].Rows[i]["qscore"] + "start.gif' width='56' height='11'/></td>");
                            sb.Append("<td>&nbsp;" + (typefu == "0" ? "--- --:--:--" : typefu == "1" ? "循环重发" : date + str) + "</td>");
                            sb.Append("<td>&nbsp;" + (typefu == "0" ? "无规则" : typefu == "1" ? "循环重发" : "固定重发") + "</td>");
                            sb.Append("<td>" + (classNames == "" ? "&nbsp;" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["class"].ToString()) : classNames) + "</td>");
                            // repubstate is parsed as an int and cast to RepubStateCFB, so the
                            // cell shows the enum member's name, or the bare number if no member
                            // has that value.
                            sb.Append("<td>&nbsp;" + ((RepubStateCFB)int.Parse(ds.Tables[0].Rows[i]["repubstate"].ToString())) + "</td>");
                            sb.Append("<td>&nbsp;");
                            // The row index i makes each button id unique within the table; each
                            // button calls operatorCfb with the realid, an action keyword
                            // ('guding', 'qingkong' or 'del') and its own id.
                            sb.Append(" <img title='微调' id=imgbtngd" + i + " style='cursor: hand' src='/images/icon-time.jpg' width='18' height='18' onclick=operatorCfb('" + ds.Tables[0].Rows[i]["realid"] + "','guding','imgbtngd" + i + "') />");
                            sb.Append(" <img title='清空规则' id=imgbtnxh" + i + " onclick=operatorCfb('" + ds.Tables[0].Rows[i]["realid"] + "','qingkong','imgbtnxh" + i + "') style='cursor: hand' src='/images/icon-back.jpg' width='19' height='18' />");
                            sb.Append(" <img title='删除' id=imgbtnsc" + i + " onclick=operatorCfb('" + ds.Tables[0].Rows[i]["realid"] + "','del','imgbtnsc" + i + "') style='cursor: hand' src='/images/icon-closed.jpg'width='18' height='18' />");
                            sb.Append("</td>");
                            sb.Append("</tr>");
                        }
                    }
                    // The second table's first cell is appended after "$$$" even when Tables[0]
                    // has no rows, so the client still receives the trailing value with an empty
                    // table body.
                    sb.Append("$$$" + ds.Tables[1].Rows[0][0].ToString());
                    return sb.ToString();
                }
                return "";
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "";
            }
        }
        #endregion


        #region 一键重发
        [AjaxPro.AjaxMethod]
        public string setOneKeyCFB(string accountid)
        {
            try
            {
                int count = 0;
                // Returns the count filled in by DBkeyword only when it reports success; a false
                // result and an exception both give "", distinct from a count of "0".
                bool b = DBkeyword.setOneKeyCFB(accountid, out count);
                if (b == true)
                {
                    return count.ToString();
                }
                else
                    return "";
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 获取一键重发的未重发的数量
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string getOneKeyCFBCount(string accountid)
        {
            try
            {
                DataSet ds = DBkeyword.QueOneKeyCFB(accountid);
                // Returns the first cell of the first row as text; an exception, including an
                // empty result, gives "0" rather than "".
                return ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "0";
            }
        }
        #endregion


        #region 读取网宣邦基本设置
        [AjaxPro.AjaxMethod]
        public string GetSysSetCFB(string accountid)
        {
            StringBuilder sb = new StringBuilder();
            try
            {

                DataSet ds = DBkeyword.getSysCFB(accountid);
                // When the settings table has no rows, nothing is appended and the method falls
                // through to the final return "".
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                {

                    sb.Append("{");
                    // Writes each column of the first row as "name":"value", with the name
                    // lowercased and every value quoted as a string; a comma follows every pair
                    // except the last. The row lookup uses the lowercased name, which DataTable
                    // resolves case-insensitively when there is no exact match.
                    for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                    {
                        sb.Append("\"").Append(ds.Tables[0].Columns[i].ColumnName.ToLower()).Append("\":");
                        sb.Append("\"").Append(ds.Tables[0].Rows[0][ds.Tables[0].Columns[i].ColumnName.ToLower()].ToString()).Append("\"").Append(i == ds.Tables[0].Columns.Count - 1 ? "" : ",");
                    }
                    sb.Append("}");
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                return "";
            }

            return "";
        }
        #endregion


        #region 删除网宣邦重发标题
        [AjaxPro.AjaxMethod]
        public bool DeleteTitleCFB(string isquanxuan, string titleID, string qt, string accountid)
        {
            try
            {
                // isquanxuan, titleID and qt are forwarded unchanged here and in the sibling
                // methods below; their meaning is set by DBkeyword. Any exception becomes false,
                // the same value as a reported failure.
                bool flag = DBkeyword.DeleteTitleCFB(isquanxuan, titleID, qt, accountid);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion


        #region 同步网宣邦标题
        [AjaxPro.AjaxMethod]
        public bool TongBuTitle(string accountid)
        {
            try
            {
                // Returns DBkeyword's flag; an exception also yields false, so the caller cannot
                // tell an error from a plain failure.
                bool flag = DBkeyword.UpdateTalConfigM4(accountid);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion

        #region 同步网宣邦同步设置
        [AjaxPro.AjaxMethod]
        public bool TongBuTitleSet(string accountid)
        {
            try
            {
                bool flag = DBkeyword.UpdateTalConfigM1(accountid);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion


        #region 读取标题出来重发
        [AjaxPro.AjaxMethod]
        public bool LoadTitleCFB(string isquanxuan, string titleID, string qt, string accountid)
        {
            try
            {
                bool flag = DBkeyword.LoadTitleCFB(isquanxuan, titleID, qt, accountid);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion


        #region 循环重发
        [AjaxPro.AjaxMethod]
        public bool XunHuanCF(string isquanxuan, string titleID, string qt, string accountid)
        {
            try
            {
                bool flag = DBkeyword.XunHuanCF(isquanxuan, titleID, qt, accountid);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion


        #region 清空重发规则
        [AjaxPro.AjaxMethod]
        public bool QingKong(string isquanxuan, string titleID, string qt, string accountid)
        {
            try
            {
                bool flag = DBkeyword.QingKongCF(isquanxuan, titleID, qt, accountid);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion


        #region 获取未重发子标题数
        [AjaxPro.AjaxMethod]
        public int GetResidualCount(string isquanxuan, string titleID, string qt, string accountid)
        {
            try
            {
                int count = DBkeyword.GetResidualCount(isquanxuan, titleID, qt, accountid);
                return count;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return 0;
            }
        }
        #endregion


        #region 设置微调
        [AjaxPro.AjaxMethod]
        public string SetGdcf(string starttime, string endTime, string isquanxuan, string titleID, string count, string accountid, string intervalType, string interval, string qt)
        {
            try
            {
                string resultcont = DBkeyword.SetGdcf(starttime, endTime, isquanxuan, titleID, count, accountid, intervalType, interval, qt);
                return resultcont;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return "设置异常，重新处理";
            }
        }
        #endregion


        #region 统计重发总待发、序号等数量信息
        [AjaxPro.AjaxMethod]
        public string TJTitleCFB(string accountid)
        {
            try
            {
                // Unlike GetTitleInfoList, pos is parsed to an int here, so a non-numeric setting
                // throws and the error message is returned.
                int type = int.Parse(DBkeyword.getSysCFB(accountid).Tables[0].Rows[0]["pos"].ToString());
                DataSet ds = DBkeyword.TJTitleCFB(accountid, type);
                // Reuses this page's own GetResidualCount with "0", "0" and "" as the selection
                // arguments; on failure that returns 0, which the divisor guard below treats as 1.
                int num = GetResidualCount("0", "0", "", accountid);
                // Splits xh into groups of num/3, with the divisor forced to 1 when num/3 is 0.
                // The last field is the 1-based group number: 1 when da is 0, otherwise da rounded
                // up by the remainder. E.g. num=30 gives divisor 10; xh=25 gives da=2 and xiao=5,
                // so 3; xh=20 gives da=2 and xiao=0, so 2; with num=2 the divisor is 1 and xh=4
                // gives 4.
                int xiao = int.Parse(ds.Tables[0].Rows[0]["xh"].ToString()) % ((num / 3) == 0 ? 1 : (num / 3));
                int da = int.Parse(ds.Tables[0].Rows[0]["xh"].ToString()) / ((num / 3) == 0 ? 1 : (num / 3));
                // Reply layout: gs$$$dr$$$xh$$$wei$$$group, read from the first row of the
                // statistics table.
                return ds.Tables[0].Rows[0]["gs"] + "$$$" + ds.Tables[0].Rows[0]["dr"] + "$$$" + ds.Tables[0].Rows[0]["xh"] + "$$$" + ds.Tables[0].Rows[0]["wei"] + "$$$" + (da == 0 ? 1 : (xiao == 0 ? da : da + 1));
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return "设置异常，重新处理";
            }
        }
        #endregion


        #region 设置暂停、恢复
        /// <summary>
        /// 设置暂停、恢复
        /// </summary>
        [AjaxPro.AjaxMethod]
        public bool SetSysPause(string accountid, string puase)
        {
            try
            {
                // The puase string is forwarded unchanged to setSysPause; its values are defined
                // there.
                bool flag = DBkeyword.setSysPause(accountid, puase);
                return flag;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return false;
            }
        }
        #endregion


        #region 读取网宣邦分组
        /// <summary>
        /// Builds the group drop-down as HTML options; unlike the other public methods, it carries
        /// no AjaxMethod attribute. Values 0 and -1 are fixed first entries, followed by each
        /// top-level group (pargroupid "0") and then its direct children, indented. Groups deeper
        /// than two levels, or whose parent is not top-level, get no option.
        /// </summary>
        public string GetClassCFB(string accountid)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" <option value='0'>--所有分组 </option>");
                sb.Append(" <option value='-1'>--未分组</option>");
                DataSet ds = DBkeyword.getCfbGroup(accountid);
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (ds.Tables[0].Rows[i]["pargroupid"].ToString() == "0")//一级父类
                        {
                            string sonID;
                            string str = groupClass(ds, ds.Tables[0].Rows[i]["groupid"].ToString(), out sonID);
                            // A top-level option's value is its children's ids, each followed by a
                            // comma, then its own id; e.g. group 3 with children 5 and 7 yields
                            // "5,7,3", and a childless group yields just its id.
                            sb.Append(" <option value='" + sonID + ds.Tables[0].Rows[i]["groupid"] + "'>" + ds.Tables[0].Rows[i]["groupname"] + " </option>");
                            sb.Append(str);
                        }
                    }
                }
                return sb.ToString();
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return "";
            }
        }

        /// <summary>
        /// Scans every row once for rows whose parent is prantid, appending an option for each and
        /// accumulating their ids with a trailing comma into sonID; with no children both the
        /// options and sonID are "".
        /// </summary>
        private string groupClass(DataSet ds, string prantid, out string sonID)
        {
            StringBuilder sb = new StringBuilder();
            sonID = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i]["pargroupid"].ToString() == prantid)
                {
                    sonID += ds.Tables[0].Rows[i]["groupid"].ToString() + ",";
                    sb.Append(" <option value='" + ds.Tables[0].Rows[i]["groupid"] + "'>&nbsp;-" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["groupname"].ToString()) + " </option>");
                }
            }
            return sb.ToString();
        }
        #endregion


        #region 网宣邦子任务微调
        [AjaxPro.AjaxMethod]
        public string SetWetTiao(string cont, string time, string cfID, string acountid)
        {
            try
            {
                string resultcont = cont;
                string result;
                DateTime dt = DateTime.Now;
                dt = dt.Date;
                // Keeps today's date and replaces the time of day with the client's time string;
                // e.g. "10:30" becomes today at 10:30:00. An unparseable time throws and returns
                // "设置异常".
                dt = DateTime.Parse(dt.ToString("yyyy-MM-dd") + " " + time);
                // The combined time is sent as "yyyy-MM-dd HH:mm:ss", and cont passes through
                // unchanged.
                result = DBkeyword.SetWetTiao(resultcont, dt.ToString("yyyy-MM-dd HH:mm:ss"), cfID, acountid);
                return result;
            }
            catch (Exception exception)
            {
                LogInfo.WLlog(exception.Message);
                return "设置异常";
            }
        }

        #endregion
    }
}
