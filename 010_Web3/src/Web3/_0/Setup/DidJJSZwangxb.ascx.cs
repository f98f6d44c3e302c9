/*
 * A user control whose AjaxPro methods let browser script create bid goals, create, update or stop
 * keyword rules, read a rule back as form data, and read three time windows. Page_Load registers
 * the class so the client proxies exist before any other method can be called. AddGoal checks a
 * rank or a rank range, stores it through DBkeyword, and caches the refreshed goal list in the
 * session under "rolegoalname". UpdateRule takes comma lists of rules to create and role ids to
 * change, either from the client or rebuilt from the database, and sends them to DBkeyword.
 * GetArraList1 and GetSetTime flatten stored rows into delimited strings for the page script to
 * parse.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using AjaxPro;
using DB.Common;
using DB.Lib;
using DB.BU;
using Newtonsoft.Json;


namespace Web3._0.Setup
{
    public partial class DidJJSZwangxb : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // AjaxPro builds client-side proxies from this registration, so without it the browser
            // cannot reach any of the [AjaxMethod] members below.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DidJJSZwangxb));
        }


        /// <summary>
        /// 添加策略
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string AddGoal(string info)
        {
            // tempRank is only used to test that the text parses, and the parsed value is thrown
            // away; the database calls get the raw info string.
            string[] tempArray;
            int tempRank;
            // Two input forms are accepted: one integer such as "3", or a range such as "2-4".
            if (info.Contains("-"))
            {
                // Because empty entries are removed, "-3" and "3-" leave one part and fail the
                // length check, while "2-4" gives ["2","4"] and goes on to parsing.
                tempArray = info.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                if (tempArray.Length != 2)
                    return "0$$$非法的数字！";
                // Both halves must parse as int, so "2-x" gets the same "0$$$" error prefix as a
                // bad single number.
                if (!int.TryParse(tempArray[0], out tempRank) || !int.TryParse(tempArray[1], out tempRank))
                {
                    return "0$$$非法的数字！";
                }
            }
            else
            {
                if (!int.TryParse(info, out tempRank))
                {
                    return "0$$$非法的数字！";
                }
            }
            // Duplicate check: if the lookup by this text returns any row, nothing is inserted.
            DataSet ds = DBkeyword.GetRolegoalName(info);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return "0$$$您添加的策略已经存在！";
            }
            // addGoal reports success only as a bool, so any database failure becomes the generic
            // failure message.
            bool temp = DBkeyword.addGoal(info);
            if (!temp)
            {
                return "0$$$执行失败！";
            }
            else
            {
                // The list is reloaded after the insert and stored in the session, so the cached
                // "rolegoalname" DataSet holds the new goal.
                ds = DBkeyword.GetRolegoalName(1);
                HttpContext.Current.Session["rolegoalname"] = ds;
                StringBuilder html = new StringBuilder();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each goal row becomes one option, with id as the value and aname as the
                    // shown text.
                    html.Append("<option value='").Append(dr["id"]).Append("'>").Append(dr["aname"]).Append("</option>");
                }
                // Preselects the new goal by matching its text, e.g. info "3" turns ">竞价排名3位" into
                // " selected='selected'>竞价排名3位"; if no option text matches, no option is selected,
                // and the result is "1$$$" plus the options.
                return "1$$$" + html.Replace(">竞价排名" + info + "位", " selected='selected'>竞价排名" + info + "位");
            }
        }

        /// <summary>
        /// 更新规则
        /// </summary>
        /// <param name="oust"></param>
        /// <param name="txtstring"></param>
        /// <param name="allfalg"></param>
        /// <param name="keyidCheck"></param>
        /// <param name="accountId"></param>
        /// <param name="strAdd"></param>
        /// <param name="strUpdate"></param>
        /// <param name="maxprice"></param>
        /// <param name="minprice"></param>
        /// <param name="roleGoalId"></param>
        /// <param name="posType"></param>
        /// <param name="state"></param>
        /// <param name="followUrl"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public bool UpdateRule(int oust, string keyname, string txtstring, int allfalg, string keyidCheck,
           int accountId, string strAdd, string strUpdate, double maxprice, double minprice, int roleGoalId, TFdesPosType posType,
           int state, string followUrl, int rolemodel, int maxpricemode, int execcnt)
        {
            // When oust is 1, keyname is used as the comma list of role ids to update, and strAdd
            // from the client is kept as it is.
            if (oust == 1)
            {
                strUpdate = keyname;
            }
            else
            {


                // When allfalg is 1, both the add list and the update list from the client are
                // replaced by lists rebuilt from the database rows for keyidCheck.
                if (allfalg == 1)
                {

                    DataSet dtst = new DataSet();
                    dtst = DBkeyword.Get_htdtableid(keyidCheck.ToString());
                    StringBuilder strbuilderAdd = new StringBuilder();
                    StringBuilder strbuilderUpdate = new StringBuilder();
                    foreach (DataRow idrowID in dtst.Tables[0].Rows)
                    {
                        Boolean addflag = false;
                        // A row with no planid or no groupid is skipped and goes into neither
                        // list.
                        if ((idrowID["planid"].ToString() == "") || (idrowID["groupid"].ToString() == ""))
                        {
                            continue;
                        }
                        else
                        {
                            // Only a row whose state is "0" may reuse its existing roleid; for any
                            // other state roleID stays "0" and the row goes into the add list.
                            if (idrowID["state"].ToString() == "0")
                            {
                                addflag = true;

                            }
                            else
                            { }
                        }

                        String roleID = "0";
                        if (addflag)
                        {
                            // A roleid that is empty or "0" means no role yet, so the row is
                            // added, not updated.
                            if ((idrowID["roleid"].ToString() != "") && (idrowID["roleid"].ToString() != "0"))
                            {
                                roleID = idrowID["roleid"].ToString(); //如果已经有角色了，更新不再新加
                            }
                        }

                        if (roleID == "0")
                        {

                            // Add entries use the format "planid,groupid,keyid,price||", which is
                            // split again at the "||" and comma separators below.
                            strbuilderAdd.Append(idrowID["planid"]).Append(",")
                    .Append(idrowID["groupid"]).Append(",")
                    .Append(idrowID["keyid"]).Append(",")
                    .Append(idrowID["price"]).Append("||");

                        }
                        else
                        {
                            // Update entries are role ids followed by commas; the trailing comma
                            // is dropped later by RemoveEmptyEntries.
                            strbuilderUpdate.Append(roleID).Append(",");
                        }
                    }

                    strAdd = strbuilderAdd.ToString();
                    strUpdate = strbuilderUpdate.ToString();
                }
            }

            bool ret = false;
            // Price bounds are checked before any database work: maxprice above 999, or minprice
            // above maxprice (e.g. max 5, min 6), returns false.
            if (maxprice > 999 || minprice > maxprice) return false;

            // For the two URL position types, a non-empty followUrl is required unless state is 2.
            if (posType == TFdesPosType.XSTY_URL || posType == TFdesPosType.XSTY_URL2)
            {
                if (state != 2)  //终了的时候不需要填写url
                {
                    if (followUrl.Length <= 0) return false;
                }
            }
            //系统默认值:1 
            //替身值:0 
            //xml文档里没有的话rolemodel有可能是-1
            if (rolemodel < 0 || rolemodel > 1) rolemodel = 1;

            // New rules are built only when there is something to add and state is not 2; state 2
            // requests only reach the stop path below.
            if (strAdd != "" && state != 2) //时间段（针对推广地区）管理里面的 状态，那边的终了不需要重新新建角色
            {
                List<TfRule> addtfrules = new List<TfRule>();
                // E.g. "10,20,30,1.5||11,21,31,2" gives two entries, each mapped in order to
                // planid, unitid, keyid and the old price.
                String[] stradd = strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String str in stradd)
                {
                    String strtemp = str;
                    String[] arrstr = strtemp.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    TfRule tfrule = new TfRule();
                    tfrule.accountid = accountId;
                    tfrule.planid = Convert.ToInt64(arrstr[0]);
                    tfrule.unitid = Convert.ToInt64(arrstr[1]);
                    tfrule.objtype = TKObjType.KEY_OBJ;
                    tfrule.objrealid = Convert.ToInt64(arrstr[2]);
                    tfrule.maxprice = maxprice;
                    tfrule.minprice = minprice;
                    tfrule.rolegoalid = roleGoalId;
                    tfrule.state = state;
                    tfrule.creatorID = 0; //操作员在后台录入，不是在网站上录入
                    tfrule.desPosType = posType;
                    tfrule.url = followUrl.Trim();
                    tfrule.rmodel = rolemodel;
                    tfrule.maxpricemode = maxpricemode;
                    tfrule.execcnt = execcnt;
                    tfrule.roleoldprice = Convert.ToDouble(arrstr[3]);
                    // With no txtstring, the second and third URL, position, goal and model all
                    // copy the primary values, so all three match.
                    if (txtstring == "")
                    {
                        tfrule.url2 = followUrl.Trim();
                        tfrule.url3 = followUrl.Trim();
                        tfrule.leftOfright2 = Convert.ToInt32(posType);
                        tfrule.leftOfright3 = Convert.ToInt32(posType);
                        tfrule.rolegoalid2 = roleGoalId;
                        tfrule.rolegoalid3 = roleGoalId;
                        tfrule.rmodel2 = rolemodel;
                        tfrule.rmodel3 = rolemodel;
                    }
                    else
                    {
                        // txtstring holds comma-separated key=value pairs such as
                        // "url2=a,rolegoalid2=5"; keys not listed below are ignored.
                        foreach (String stradds in txtstring.Split(','))
                        {
                            String strs = stradds.ToString();
                            String[] arrstrs = strs.Split('=');
                            if (arrstrs[0] == "url2") tfrule.url2 = arrstrs[1].ToString();
                            if (arrstrs[0] == "url3") tfrule.url3 = arrstrs[1].ToString();
                            if (arrstrs[0] == "leftOfright2") tfrule.leftOfright2 = Convert.ToInt32(arrstrs[1].ToString());
                            if (arrstrs[0] == "leftOfright3") tfrule.leftOfright3 = Convert.ToInt32(arrstrs[1].ToString());
                            if (arrstrs[0] == "rolegoalid2") tfrule.rolegoalid2 = Convert.ToInt32(arrstrs[1].ToString());
                            if (arrstrs[0] == "rolegoalid3") tfrule.rolegoalid3 = Convert.ToInt32(arrstrs[1].ToString());
                            if (arrstrs[0] == "rmodel2") tfrule.rmodel2 = Convert.ToInt32(arrstrs[1].ToString());
                            if (arrstrs[0] == "rmodel3") tfrule.rmodel3 = Convert.ToInt32(arrstrs[1].ToString());
                        }
                    }
                    addtfrules.Add(tfrule);
                }
                // ret holds the create result, but the update block below overwrites it when it
                // runs, so the caller then sees only the update result.
                ret = DBkeyword.CreateRule(addtfrules, TKObjType.KEY_OBJ, accountId);

            }
            if (strUpdate != "")
            {
                // Each role id must convert to Int64; empty pieces from trailing commas are
                // removed first.
                String[] arrstrupdate = strUpdate.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                List<Int64> listroleid = new List<Int64>();
                foreach (String strr in arrstrupdate)
                {
                    String str = strr;
                    listroleid.Add(Convert.ToInt64(str));
                }

                String updatestr = "";
                // State 2 stops the listed roles instead of updating their settings.
                if (state == 2)
                {
                    ret = DBkeyword.StopRule(accountId, (listroleid.ToArray()));
                }
                else
                {
                    if (txtstring != "")
                    {
                        foreach (String stradds in txtstring.Split(','))
                        {
                            String strs = stradds.ToString();
                            String[] arrstrs = strs.Split('=');
                            // Builds "column=value," pairs, e.g. "url2=x,rmodel2=1" gives
                            // "m2='x',rolemode2=1,"; single quotes inside URLs are doubled so the
                            // quoted value stays whole.
                            if (arrstrs[0] == "url2") updatestr = updatestr + "m2='" + arrstrs[1].ToString().Replace("'", "''") + "',";
                            if (arrstrs[0] == "url3") updatestr = updatestr + "m3='" + arrstrs[1].ToString().Replace("'", "''") + "',";
                            if (arrstrs[0] == "leftOfright2") updatestr = updatestr + "postype2=" + Convert.ToInt32(arrstrs[1].ToString()) + ",";
                            if (arrstrs[0] == "leftOfright3") updatestr = updatestr + "postype3=" + Convert.ToInt32(arrstrs[1].ToString()) + ",";
                            if (arrstrs[0] == "rolegoalid2") updatestr = updatestr + "rolegoalid2=" + Convert.ToInt32(arrstrs[1].ToString()) + ",";
                            if (arrstrs[0] == "rolegoalid3") updatestr = updatestr + "rolegoalid3=" + Convert.ToInt32(arrstrs[1].ToString()) + ",";
                            if (arrstrs[0] == "rmodel2") updatestr = updatestr + "rolemode2=" + Convert.ToInt32(arrstrs[1].ToString()) + ",";
                            if (arrstrs[0] == "rmodel3") updatestr = updatestr + "rolemode3=" + Convert.ToInt32(arrstrs[1].ToString()) + ",";


                        }
                    }
                    else
                    {
                        // Without txtstring, the second and third sets are given the primary
                        // model, URL, position type and goal, so all three match.
                        updatestr = "rolemode2=" + rolemodel + ",rolemode3=" + rolemodel + ",m2='" + followUrl.Trim().Replace("'", "''") + "',m3='" + followUrl.Trim().Replace("'", "''") + "',postype2=" + Convert.ToInt32(posType) + ",postype3=" + Convert.ToInt32(posType) + ",rolegoalid2=" + roleGoalId + ",rolegoalid3=" + roleGoalId + ",";  //2012-06-26  现修改为：点击确定按钮 A方案 与B方案的关键字位置 与 关键字URL 与点击确定按钮的关键字位置 与 关键字URL 一样
                    }
                    // The ids, prices, URL, goal, position, state and the column fragment all go
                    // in one DBkeyword.UpdateRule call.
                    ret = DBkeyword.UpdateRule(updatestr, accountId, listroleid.ToArray(), maxprice, minprice, followUrl.Trim(), roleGoalId, posType, (RoleState)state, false,
                                rolemodel, maxpricemode, execcnt);
                }
            }
            // false is returned when neither the add path nor the update path ran, for example
            // when both lists are empty.
            return ret;
        }

        /// <summary>
        /// 获取推广地区角色信息
        /// </summary>
        /// <param name="readlid"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetArraList1(int readlid)
        {
            // Each row is written as comma-separated key=value pairs; the last pair, isNormalMode,
            // has no trailing comma, so a second row would follow it with nothing in between.
            StringBuilder reStr = new StringBuilder();

            DataSet ds = DBkeyword.Get_t_tf_role_ArraList(readlid);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                reStr.Append("idvlue=").Append(dr["id"]).Append(",");
                string selectpolicy_radio = "radio";
                string selectpolicy_radioA = "radioA";
                string selectpolicy_radioB = "radioB";
                reStr.Append("roleModel=").Append(dr["rolemode"]).Append(","); //A方案用户主页提示方式
                reStr.Append("roleModelA=").Append(dr["rolemode2"]).Append(",");
                reStr.Append("roleModelB=").Append(dr["rolemode3"]).Append(",");
                // rolegoalid picks the primary radio and its fields: "404" gives "radio3" and no
                // goal field, "11" or "12" gives the position type, the m1 URL and "radio2", and
                // any other value gives selrolegoal.
                if (dr["rolegoalid"].ToString() == "404")
                {
                    selectpolicy_radio = "radio3"; //系统默认
                }
                else if (dr["rolegoalid"].ToString() == "11" || dr["rolegoalid"].ToString() == "12")
                {
                    reStr.Append("selectDesPosType=").Append(dr["postype"]).Append(",");
                    reStr.Append("txtFollowUrl=").Append(dr["m1"]).Append(",");
                    selectpolicy_radio = "radio2"; //跟随IP
                }
                else
                {
                    reStr.Append("selrolegoal=").Append(dr["rolegoalid"]).Append(",");
                }
                // Position types "1", "3" and "404" are written again here, so a goal of 11 with
                // postype 1 writes selectDesPosType twice.
                if (dr["postype"].ToString() == "1" || dr["postype"].ToString() == "3" || dr["postype"].ToString() == "404")
                {
                    reStr.Append("selectDesPosType=").Append(dr["postype"]).Append(",");
                }

                if (dr["postype2"].ToString() == "1" || dr["postype2"].ToString() == "3" || dr["postype2"].ToString() == "404")
                {
                    reStr.Append("selectDesPosTypeA=").Append(dr["postype2"]).Append(",");
                }

                if (dr["postype3"].ToString() == "1" || dr["postype3"].ToString() == "3" || dr["postype3"].ToString() == "404")
                {
                    reStr.Append("selectDesPosTypeB=").Append(dr["postype3"]).Append(",");
                }

                // Position types "100" and "101" go under the follow-type keys, not the
                // position-type keys.
                if ((dr["postype"].ToString() == "100") || (dr["postype"].ToString() == "101"))
                {
                    reStr.Append("selectDesFollowType=").Append(dr["postype"].ToString()).Append(",");
                }

                if ((dr["postype2"].ToString() == "100") || (dr["postype2"].ToString() == "101"))
                {
                    reStr.Append("selectDesFollowTypeA=").Append(dr["postype2"].ToString()).Append(",");
                }

                if ((dr["postype3"].ToString() == "100") || (dr["postype3"].ToString() == "101"))
                {
                    reStr.Append("selectDesFollowTypeB=").Append(dr["postype3"].ToString()).Append(",");
                }

                reStr.Append("selectpolicy_radio=").Append(selectpolicy_radio).Append(",");
                // The second set (the A keys) follows the same scheme with radioC3, radioC, the m2
                // URL and selrolegoalA.
                if (dr["rolegoalid2"].ToString() == "404")
                {
                    selectpolicy_radioA = "radioC3"; //系统默认
                }
                else if (dr["rolegoalid2"].ToString() == "11" || dr["rolegoalid2"].ToString() == "12")
                {
                    reStr.Append("selectDesPosTypeA=").Append(dr["postype2"]).Append(",");
                    reStr.Append("txtFollowUrlA=").Append(dr["m2"]).Append(",");
                    selectpolicy_radioA = "radioC"; //跟随IP
                }
                else
                {
                    reStr.Append("selrolegoalA=").Append(dr["rolegoalid2"]).Append(",");
                }
                reStr.Append("selectpolicy_radioA=").Append(selectpolicy_radioA).Append(",");

                // The third set (the B keys) follows the same scheme with radioD3, radioD, the m3
                // URL and selrolegoalB.
                if (dr["rolegoalid3"].ToString() == "404")
                {
                    selectpolicy_radioB = "radioD3"; //系统默认
                }
                else if (dr["rolegoalid3"].ToString() == "11" || dr["rolegoalid3"].ToString() == "12")
                {
                    reStr.Append("selectDesPosTypeB=").Append(dr["postype3"]).Append(",");
                    reStr.Append("txtFollowUrlB=").Append(dr["m3"]).Append(",");
                    selectpolicy_radioB = "radioD"; //跟随IP
                }
                else
                {
                    reStr.Append("selrolegoalB=").Append(dr["rolegoalid3"]).Append(",");
                }
                reStr.Append("selectpolicy_radioB=").Append(selectpolicy_radioB).Append(",");

                reStr.Append("txtMaxPrice=").Append(dr["maxprice"]).Append(",");
                reStr.Append("txtMinPrice=").Append(dr["minprice"]).Append(",");
                reStr.Append("execcnt=").Append(dr["execcnt"]).Append(","); //限额
                reStr.Append("pricemode=").Append(dr["maxpricemode"]).Append(","); //当前竞价方式
                // isNormalMode is "true" only when all three goals are equal and then, for goal 11
                // or 12, all position types and trimmed URLs match; for any other goal, all
                // position types and role models must match.
                string isNormalMode = "false";
                if (dr["rolegoalid"].ToString() == dr["rolegoalid2"].ToString() && dr["rolegoalid"].ToString() == dr["rolegoalid3"].ToString())
                {
                    if (dr["rolegoalid"].ToString() == "11" || dr["rolegoalid"].ToString() == "12")
                    {
                        if (dr["postype"].ToString() == dr["postype2"].ToString() && dr["postype"].ToString() == dr["postype3"].ToString())
                        {
                            if (dr["m1"].ToString().Trim() == dr["m2"].ToString().Trim() && dr["m1"].ToString().Trim() == dr["m3"].ToString().Trim())
                            {
                                isNormalMode = "true";
                            }
                        }
                    }
                    else
                    {
                        if (dr["postype"].ToString() == dr["postype2"].ToString() && dr["postype"].ToString() == dr["postype3"].ToString() && dr["rolemode"].ToString() == dr["rolemode2"].ToString() && dr["rolemode"].ToString() == dr["rolemode3"].ToString())
                        {
                            isNormalMode = "true";
                        }
                    }
                }
                reStr.Append("isNormalMode=").Append(isNormalMode);
            }
            return reStr.ToString();
        }


        /// <summary>
        /// 获取推广时间段管理数据
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string GetSetTime()
        {
            // "$$" is the fallback result: three empty segments, returned when there is no data or
            // an exception occurs.
            String resstr = "$$";
            try
            {

                DataSet ds = DB.BU.DBkeyword.Get_t_p1_SetTime();
                if (ds != null)
                {
                    if (ds.Tables != null)
                    {
                        // Only a DataSet with exactly one table is read, and only its first row;
                        // an empty table throws, which the catch below handles.
                        if (ds.Tables.Count == 1)
                        {
                            // E.g. fs=8, fe=12, ss=13, se=18, ts=19, te=22 gives
                            // "8:00-12:00$13:00-18:00$19:00-22:00".
                            resstr = ds.Tables[0].Rows[0]["fs"] + ":00-" + ds.Tables[0].Rows[0]["fe"] + ":00$"
                                           + ds.Tables[0].Rows[0]["ss"] + ":00-" + ds.Tables[0].Rows[0]["se"] + ":00$" +
                                               ds.Tables[0].Rows[0]["ts"] + ":00-" + ds.Tables[0].Rows[0]["te"] + ":00";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the caller still gets "$$".
                LogInfo.WLlog(e.Message);
            }

            return resstr;
        }
    }
}
