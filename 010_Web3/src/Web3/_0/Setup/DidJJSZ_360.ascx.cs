/*
 * Serves as the AJAX backend of a keyword-bidding setup control. Page_Load registers the class
 * with AjaxPro so that client script can call its [AjaxMethod] members. AddGoal validates and
 * stores a custom ranking strategy, then returns fresh <option> HTML and caches the strategy list
 * in the "rolegoalname" session entry. UpdateRule turns either client-sent strings or database
 * rows into TfRule objects and rule-id lists, and passes them to DB.BU.DBkeyword's create, stop or
 * update calls. GetArraList1 serializes a stored rule into key=value text for refilling the form,
 * and the getEquipmentType methods report mobile versus non-mobile keyword counts as
 * "status$flag$message" strings.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web3._0.Setup
{
    public class DidJJSZ360 : System.Web.UI.UserControl
    {
        /// <summary>
        /// Registering the type on each load emits the AjaxPro proxy script for this control, which
        /// the browser needs before it can call any of the AjaxMethod members below.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DidJJSZ360));
        }
        /// <summary>
        /// 添加、修改自定义策略
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public string AddGoal(string info)
        {
            // info must be either a single integer such as "5" or two integers joined by a dash
            // such as "3-5"; any other shape returns the "0$$$" error before the database is
            // touched.
            string[] s;
            int n;
            if (info.Contains("-"))
            {
                // RemoveEmptyEntries means "3--5" still yields two parts and passes, while "-3"
                // yields only ["3"] and fails the length check.
                s = info.Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (s.Length != 2) return "0$$$非法的数字！";
                if (int.TryParse(s[0], out n) == false || int.TryParse(s[1], out n) == false)
                {
                    return "0$$$非法的数字！";
                }
            }
            else
            {
                // Without a dash the whole string must parse as an int, so "abc" or an empty
                // string is rejected here.
                if (int.TryParse(info, out n) == false)
                {
                    return "0$$$非法的数字！";
                }
            }
            // Duplicate check by name: any row returned for this info value means the strategy
            // already exists, and nothing is written.
            DataSet ds = DB.BU.DBkeyword.GetRolegoalName(info);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return "0$$$您添加的策略已经存在！";
            }
            bool result = DB.BU.DBkeyword.addGoal(info);//添加或修改自定义策略是否成功
            if (result == false)
            {
                return "0$$$执行失败！";
            }
            // After a successful insert the full list is reloaded through the int overload and
            // stored in session, so later readers of "rolegoalname" see the new entry.
            ds = DB.BU.DBkeyword.GetRolegoalName(1);
            HttpContext.Current.Session["rolegoalname"] = ds;
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each row becomes one option, with id as the value and aname as the text; neither
                // value is HTML-encoded.
                sb.Append("<option value='").Append(dr["id"]).Append("'>").Append(dr["aname"]).Append("</option>");
            }
            // The reply is "1$$$" plus the options, with the one whose text is 竞价排名+info+位 marked
            // selected; for example info "3" matches ">竞价排名3位". If no option text matches, nothing
            // is selected.
            return "1$$$" + sb.Replace(">竞价排名" + info + "位", " selected='selected'>竞价排名" + info + "位").ToString();
        }

        /// <summary>
        /// 根据选中项添加、修改暂停策略规则
        /// </summary>
        /// <param name="maxprice">最高价</param>
        /// <param name="minprice">最低价</param>
        /// <param name="RoleGoalId">策略ID</param>
        /// <param name="posType">目标位置策略</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool UpdateRule(int oust, string keyname, string txtstring, int allfalg, string keyidCheck, int accountId, string strAdd, string strUpdate, double maxprice, double minprice, int roleGoalId, DB.Lib.TFdesPosType posType, int state, string followUrl, int rolemodel, int maxpricemode, int execcnt, string equipmentNum, string setnature)
        {
            // With oust == 1, keyname becomes the update list verbatim, and strAdd keeps whatever
            // the client sent.
            if (oust == 1)
            {
                strUpdate = keyname;
            }
            else
            {
                // With allfalg == 1, strAdd and strUpdate are rebuilt from database rows for
                // keyidCheck, replacing the values the client passed in.
                if (allfalg == 1)//是选中所有页面的关键词 菜是 allfalg ==1
                {
                    //查询关键词当选中所有页面时
                    DataSet dataSetCheck = new DataSet();
                    dataSetCheck = DB.BU.DBkeyword.Get_htdtableid(keyidCheck.ToString());
                    StringBuilder strAdd1 = new StringBuilder();
                    StringBuilder strUpdate1 = new StringBuilder();
                    //循环当前用户在用户关键词总表中是否有数据
                    foreach (DataRow dr in dataSetCheck.Tables[0].Rows)
                    {
                        // A row's existing roleid is reused only when planid and groupid are
                        // non-empty and state is "0"; every other row is treated as having no
                        // rule.
                        bool b = false;
                        if (dr["planid"].ToString() != "" && dr["groupid"].ToString() != "")
                        {
                            if (dr["state"].ToString() == "0")
                            { b = true; }
                        }
                        // rID stays "0" when there is no usable rule, which routes the keyword to
                        // the add list; otherwise its rule id goes to the update list.
                        string rID = "0";
                        //如果可以操作对应规则ID
                        if (b && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                        {
                            rID = dr["roleid"].ToString();
                        }

                        if (rID == "0")
                        {
                            // 如果新建间断是暂停规则
                            if (state == 2)
                            {
                                // Add entries have the form "planid,groupid,keyid,price||"; for
                                // example plan 10, group 20, keyword 30 and price 1.5 give
                                // "10,20,30,1.5||". The creation loop below reads these back as
                                // dee[0] to dee[3].
                                strAdd1.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append(",").Append(dr["price"]).Append("||");
                            }
                            else
                            {
                                // For non-pause rules only matching devices are kept: equipmentNum
                                // "2" keeps rows with machinetype "2", and any other value keeps
                                // rows with machinetype "1" or "0".
                                if (equipmentNum == "2")
                                {
                                    // 移动. focus on only the mobile keyword
                                    if (dr["machinetype"].ToString() == equipmentNum)
                                    {
                                        strAdd1.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append(",").Append(dr["price"]).Append("||");
                                    }
                                }
                                else
                                {
                                    // 非移动. focus on only the non-mobile keyword                                    
                                    if (dr["machinetype"].ToString() == "1" || dr["machinetype"].ToString() == "0")
                                    {
                                        strAdd1.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append(",").Append(dr["price"]).Append("||");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // 如果新建间断是暂停规则
                            if (state == 2)
                            {
                                // Database-built update entries are bare rule ids, such as "7,9,",
                                // with no "$machinetype" suffix; this is why the update loop below
                                // takes the whole item as the id when allfalg is 1.
                                strUpdate1.Append(rID).Append(",");
                            }
                            else
                            {
                                if (equipmentNum == "2")
                                {
                                    // 移动. focus on only the mobile keyword
                                    if (dr["machinetype"].ToString() == equipmentNum || state == 2)
                                    {
                                        strUpdate1.Append(rID).Append(",");
                                    }
                                }
                                else
                                {
                                    // 非移动. focus on only the non-mobile keyword
                                    if (dr["machinetype"].ToString() == "1" || dr["machinetype"].ToString() == "0" || state == 2)
                                    {
                                        strUpdate1.Append(rID).Append(",");
                                    }
                                }
                            }
                        }
                    }

                    // 循环完成后为 增加和修改 集合赋值
                    strAdd = strAdd1.ToString();
                    strUpdate = strUpdate1.ToString();
                }
            }
            bool result = false;
            // Price limits are checked before any write: maxprice above 999, or minprice above
            // maxprice (for example max 5 and min 6), returns false.
            if (maxprice > 999 || minprice > maxprice)
            {
                return false;
            }

            // These two position types need a follow URL unless the rule is being paused (state
            // 2); an empty URL returns false.
            if (posType == DB.Lib.TFdesPosType.点击优先 || posType == DB.Lib.TFdesPosType.点击有价)
            {
                if (state != 2)
                {
                    if (followUrl.Length <= 0)
                        return false;
                }
            }

            // rolemodel is forced into 0..1, so for example -1 or 5 becomes 1.
            if (rolemodel < 0 || rolemodel > 1)
                rolemodel = 1;

            //增加规则
            if (strAdd != "" && state != 2)
            {
                List<DB.Lib.TfRule> lisTfRule = new List<DB.Lib.TfRule>();
                foreach (string det in strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string de = det;
                    // dee holds planid, unitid, keyword id and old price, plus a machinetype in
                    // dee[4] that is read only for client-sent entries (allfalg not 1).
                    string[] dee = de.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    // The price limits, strategy, state, position type, URL, modes and execution
                    // count are shared by every rule from this call; only plan, unit, keyword and
                    // old price vary per entry, and creatorID is always 0.
                    DB.Lib.TfRule tfRule = new DB.Lib.TfRule();
                    tfRule.accountid = accountId;
                    tfRule.planid = Convert.ToInt64(dee[0]);
                    tfRule.unitid = Convert.ToInt64(dee[1]);
                    tfRule.objtype = DB.Lib.TKObjType.关键词;
                    tfRule.objrealid = Convert.ToInt64(dee[2]);
                    tfRule.maxprice = maxprice;
                    tfRule.minprice = minprice;
                    tfRule.rolegoalid = roleGoalId;
                    tfRule.state = state;
                    tfRule.creatorID = 0;
                    tfRule.desPosType = posType;
                    tfRule.url = followUrl.Trim();
                    tfRule.rmodel = rolemodel;
                    tfRule.maxpricemode = maxpricemode;
                    tfRule.execcnt = execcnt;
                    tfRule.roleoldprice = Convert.ToDouble(dee[3]);
                    // equipmentNum and setnature must be numeric here, because int.Parse and
                    // Convert.ToInt32 throw on other text.
                    tfRule.machinetype = int.Parse(equipmentNum);
                    tfRule.setnature = Convert.ToInt32(setnature);
                    // With an empty txtstring the second and third slots (url, position type,
                    // strategy and model) copy the primary values, so all three slots carry one
                    // setting.
                    if (txtstring == "")
                    {
                        tfRule.url2 = followUrl.Trim();
                        tfRule.url3 = followUrl.Trim();
                        tfRule.leftOfright2 = Convert.ToInt32(posType);
                        tfRule.leftOfright3 = Convert.ToInt32(posType);
                        tfRule.rolegoalid2 = roleGoalId;
                        tfRule.rolegoalid3 = roleGoalId;
                        tfRule.rmodel2 = rolemodel;
                        tfRule.rmodel3 = rolemodel;
                    }
                    else
                    {
                        // Otherwise txtstring is a comma list of name=value pairs, such as
                        // "url2=x,rmodel3=1". Recognised names set the matching slot, unknown
                        // names are ignored, and slots that are not named keep TfRule's defaults.
                        // Each pair needs an '=' so that alls[1] exists.
                        string[] all = txtstring.Split(',');
                        foreach (string al in all)
                        {
                            string[] alls = al.ToString().Split('=');
                            if (alls[0] == "url2") tfRule.url2 = alls[1].ToString();
                            if (alls[0] == "url3") tfRule.url3 = alls[1].ToString();
                            if (alls[0] == "leftOfright2") tfRule.leftOfright2 = Convert.ToInt32(alls[1].ToString());
                            if (alls[0] == "leftOfright3") tfRule.leftOfright3 = Convert.ToInt32(alls[1].ToString());
                            if (alls[0] == "rolegoalid2") tfRule.rolegoalid2 = Convert.ToInt32(alls[1].ToString());
                            if (alls[0] == "rolegoalid3") tfRule.rolegoalid3 = Convert.ToInt32(alls[1].ToString());
                            if (alls[0] == "rmodel2") tfRule.rmodel2 = Convert.ToInt32(alls[1].ToString());
                            if (alls[0] == "rmodel3") tfRule.rmodel3 = Convert.ToInt32(alls[1].ToString());
                        }
                    }
                    // Client-sent entries are filtered by device here using dee[4]; database-built
                    // entries were already filtered when strAdd was built, so they are added
                    // without a check.
                    if (allfalg != 1)
                    {
                        if (state == 2)// 创建暂停规则
                        {
                            lisTfRule.Add(tfRule);
                        }
                        else
                        {
                            if (equipmentNum == "2")
                            {
                                // 移动. focus on only the mobile keyword
                                if (dee[4] == equipmentNum)
                                {
                                    lisTfRule.Add(tfRule);
                                }
                            }
                            else
                            {
                                // 非移动. focus on only the non-mobile keyword                                    
                                if (dee[4] == "1" || dee[4] == "0")
                                {
                                    lisTfRule.Add(tfRule);
                                }
                            }
                        }
                    }
                    else
                    {
                        lisTfRule.Add(tfRule);
                    }
                }

                // All new rules go to CreateRule in one call; its result can be overwritten by the
                // update branch below.
                result = DB.BU.DBkeyword.CreateRule(lisTfRule, DB.Lib.TKObjType.关键词, accountId);
            }

            //修改规则
            if (strUpdate != "")
            {
                // When allfalg is not 1, each item must be "ruleid$machinetype", for example
                // "15$2", and ss[1] drives the device filter.
                string[] arrUpdate = strUpdate.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                List<long> sysRuleID = new List<long>();
                foreach (string stu in arrUpdate)
                {
                    string s = stu;
                    if (allfalg != 1)
                    {
                        string[] ss = s.Split('$');
                        if (state == 2)
                        {
                            // Pausing keeps every rule id whatever its device.
                            sysRuleID.Add(Convert.ToInt64(ss[0]));
                        }
                        else
                        {
                            if (equipmentNum == "2")
                            {
                                // 移动. focus on only the mobile keyword
                                if (ss[1] == equipmentNum)
                                {
                                    sysRuleID.Add(Convert.ToInt64(ss[0]));
                                }
                            }
                            else
                            {
                                // 非移动. focus on only the non-mobile keyword                                
                                if (ss[1] == "1" || ss[1] == "0")
                                {
                                    sysRuleID.Add(Convert.ToInt64(ss[0]));
                                }
                            }
                        }
                    }
                    else
                    {
                        sysRuleID.Add(Convert.ToInt64(s));
                    }
                }
                // txt collects a SQL SET fragment of "column=value," pairs for UpdateRule. Text
                // values pass through EscapeSql and numbers through Convert.ToInt32; for example
                // url2=a'b adds "m2='a''b',".
                string txt = "";
                // 如果状态为暂停的时候 用暂停修改方法
                if (state == 2)
                {
                    // Pausing sends only the account and rule ids; price and slot settings are not
                    // changed on this path.
                    result = DB.BU.DBkeyword.StopRule(accountId, sysRuleID.ToArray());
                }
                else
                {
                    if (txtstring != "")
                    {
                        string[] all = txtstring.Split(',');

                        foreach (string al in all)
                        {
                            string[] alls = al.ToString().Split('=');
                            if (alls[0] == "url2") txt = txt + "m2='" + EscapeSql(alls[1].ToString()) + "',";
                            if (alls[0] == "url3") txt = txt + "m3='" + EscapeSql(alls[1].ToString()) + "',";
                            if (alls[0] == "leftOfright2") txt = txt + "postype2=" + Convert.ToInt32(alls[1].ToString()) + ",";
                            if (alls[0] == "leftOfright3") txt = txt + "postype3=" + Convert.ToInt32(alls[1].ToString()) + ",";
                            if (alls[0] == "rolegoalid2") txt = txt + "rolegoalid2=" + Convert.ToInt32(alls[1].ToString()) + ",";
                            if (alls[0] == "rolegoalid3") txt = txt + "rolegoalid3=" + Convert.ToInt32(alls[1].ToString()) + ",";
                            if (alls[0] == "rmodel2") txt = txt + "rolemode2=" + Convert.ToInt32(alls[1].ToString()) + ",";
                            if (alls[0] == "rmodel3") txt = txt + "rolemode3=" + Convert.ToInt32(alls[1].ToString()) + ",";
                        }
                    }
                    else
                    {

                        // Without txtstring the slot-2 and slot-3 columns mirror the primary
                        // settings, in the same way as the creation path does.
                        txt = "rolemode2=" + rolemodel + ",rolemode3=" + rolemodel + ",m2='" + EscapeSql(followUrl.Trim()) + "',m3='" + EscapeSql(followUrl.Trim()) + "',postype2=" + Convert.ToInt32(posType) + ",postype3=" + Convert.ToInt32(posType) + ",rolegoalid2=" + roleGoalId + ",rolegoalid3=" + roleGoalId + ",";

                    }
                    int machineType;
                    int nature;
                    // Both values must parse, otherwise false is returned and nothing is updated,
                    // but any rules created earlier in this call stay created.
                    if (!int.TryParse(equipmentNum, out machineType) || !int.TryParse(setnature, out nature))
                    {
                        return false;
                    }
                    // machinetype and setnature are appended to the fragment, so it always ends
                    // with a comma.
                    txt += " machinetype=" + machineType + ",setnature = " + nature + ",";
                    result = DB.BU.DBkeyword.UpdateRule(txt, accountId, sysRuleID.ToArray(), maxprice, minprice, followUrl.Trim(), roleGoalId, posType, (DB.Lib.RoleState)state, false, rolemodel, maxpricemode, execcnt);
                }
            }

            // The result reflects the last database call that ran; if neither the add step nor the
            // update step ran, it stays false.
            return result;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside '...' in the SQL fragment, for
        /// example O'Neil becomes O''Neil; null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取规则策略列表
        /// </summary>
        /// <returns>策略列表</returns>
        [AjaxPro.AjaxMethod()]
        public string GetArraList1(int readlid)
        {
            // Builds "key=value," pairs named after the client form controls, so the page can
            // restore a stored rule's settings.
            StringBuilder stb = new StringBuilder();
            DataSet ds = DB.BU.DBkeyword.Get_t_tf_role_ArraList(readlid);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                stb.Append("idvlue=").Append(dr["id"]).Append(",");

                // Default radio names for the primary, second and third slots; each is replaced
                // below according to that slot's rolegoalid.
                string radio = "radio";
                string radioA = "radioA";
                string radioB = "radioB";
                //出价模式	出价模式	0：均价	1：差价

                stb.Append("roleModel=").Append(dr["rolemode"]).Append(",");
                stb.Append("roleModelA=").Append(dr["rolemode2"]).Append(",");
                stb.Append("roleModelB=").Append(dr["rolemode3"]).Append(",");
                // rolegoalid "404" selects radio3 and emits no strategy. "11" or "12" emit the
                // position type and the follow URL m1 and select radio2. Any other value emits
                // selrolegoal.
                if (dr["rolegoalid"].ToString() == "404")
                {
                    radio = "radio3";
                }

                else if (dr["rolegoalid"].ToString() == "11" || dr["rolegoalid"].ToString() == "12")
                {
                    stb.Append("selectDesPosType=").Append(dr["postype"]).Append(",");
                    stb.Append("txtFollowUrl=").Append(dr["m1"]).Append(",");
                    radio = "radio2";

                }
                else
                {
                    stb.Append("selrolegoal=").Append(dr["rolegoalid"]).Append(",");
                }

                // A position type is emitted as selectDesPosType only for 1, 3 or 404, and as
                // selectDesFollowType for 100 or 101 (below); other values emit nothing. For goals
                // 11 and 12 the key can therefore appear twice.
                if (dr["postype"].ToString() == "1" || dr["postype"].ToString() == "3" || dr["postype"].ToString() == "404")
                {
                    stb.Append("selectDesPosType=").Append(dr["postype"]).Append(",");
                }

                if (dr["postype2"].ToString() == "1" || dr["postype2"].ToString() == "3" || dr["postype2"].ToString() == "404")
                {
                    stb.Append("selectDesPosTypeA=").Append(dr["postype2"]).Append(",");
                }

                if (dr["postype3"].ToString() == "1" || dr["postype3"].ToString() == "3" || dr["postype3"].ToString() == "404")
                {
                    stb.Append("selectDesPosTypeB=").Append(dr["postype3"]).Append(",");
                }

                if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                {
                    stb.Append("selectDesFollowType=").Append(dr["postype"].ToString()).Append(",");
                }

                if (dr["postype2"].ToString() == "100" || dr["postype2"].ToString() == "101")
                {
                    stb.Append("selectDesFollowTypeA=").Append(dr["postype2"].ToString()).Append(",");
                }

                if (dr["postype3"].ToString() == "100" || dr["postype3"].ToString() == "101")
                {
                    stb.Append("selectDesFollowTypeB=").Append(dr["postype3"].ToString()).Append(",");
                }

                stb.Append("selectpolicy_radio=").Append(radio).Append(",");

                // Slot 2 follows the same rules as the primary slot, using radioC3, radioC, m2 and
                // the A-suffixed keys.
                if (dr["rolegoalid2"].ToString() == "404")
                {
                    radioA = "radioC3";
                }
                else if (dr["rolegoalid2"].ToString() == "11" || dr["rolegoalid2"].ToString() == "12")
                {
                    stb.Append("selectDesPosTypeA=").Append(dr["postype2"]).Append(",");
                    stb.Append("txtFollowUrlA=").Append(dr["m2"]).Append(",");
                    radioA = "radioC";
                }
                else
                {
                    stb.Append("selrolegoalA=").Append(dr["rolegoalid2"]).Append(",");
                }

                stb.Append("selectpolicy_radioA=").Append(radioA).Append(",");

                // Slot 3 follows the same rules again, using radioD3, radioD, m3 and the
                // B-suffixed keys.
                if (dr["rolegoalid3"].ToString() == "404")
                {
                    radioB = "radioD3";
                }
                else if (dr["rolegoalid3"].ToString() == "11" || dr["rolegoalid3"].ToString() == "12")
                {
                    stb.Append("selectDesPosTypeB=").Append(dr["postype3"]).Append(",");
                    stb.Append("txtFollowUrlB=").Append(dr["m3"]).Append(",");
                    radioB = "radioD";
                }
                else
                {

                    stb.Append("selrolegoalB=").Append(dr["rolegoalid3"]).Append(",");
                }
                stb.Append("selectpolicy_radioB=").Append(radioB).Append(",");
                // Price limits, execution count and price mode are emitted for every row, whatever
                // the strategy.
                stb.Append("txtMaxPrice=").Append(dr["maxprice"]).Append(",");
                stb.Append("txtMinPrice=").Append(dr["minprice"]).Append(",");
                stb.Append("execcnt=").Append(dr["execcnt"]).Append(",");
                stb.Append("pricemode=").Append(dr["maxpricemode"]).Append(",");

                // isNormalMode becomes "true" only when all three slots share a rolegoalid and
                // postype, and also share trimmed URLs (goals 11 and 12) or rolemode (other
                // goals). For example, goals 5/5/5 with postype 1/1/1 but rolemode 0/0/1 give
                // "false".
                string isNormalMode = "false";


                if (dr["rolegoalid"].ToString() == dr["rolegoalid2"].ToString() && dr["rolegoalid"].ToString() == dr["rolegoalid3"].ToString())
                {
                    if (dr["rolegoalid"].ToString() == "11" || dr["rolegoalid"].ToString() == "12")
                    {
                        if (dr["postype"].ToString() == dr["postype2"].ToString() && dr["postype"].ToString() == dr["postype3"].ToString() && dr["m1"].ToString().Trim() == dr["m2"].ToString().Trim() && dr["m1"].ToString().Trim() == dr["m3"].ToString().Trim())
                        {
                            isNormalMode = "true";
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

                // The final pairs use leading commas, so a row's text ends with radiozrpm and has
                // no trailing comma.
                stb.Append("isNormalMode=").Append(isNormalMode);
                stb.Append(",equipmentNum=").Append(dr["machinetype"]);
                stb.Append(",radiozrpm=").Append(dr["setnature"]);

            }

            return stb.ToString();
        }

        [AjaxPro.AjaxMethod()]
        public string GetSetTime()
        {
            // 起始时间$$开始时间$$结束时间
            string result = "$$";
            try
            {
                DataSet ds = DB.BU.DBkeyword.Get_t_p1_SetTime();
                if (ds != null)
                {
                    if (ds.Tables != null)
                    {
                        // The first row's fs/fe, ss/se and ts/te become three "start:00-end:00"
                        // ranges joined by single '$'; for example 8/12, 13/18 and 19/22 give
                        // "8:00-12:00$13:00-18:00$19:00-22:00". An empty table throws on Rows[0],
                        // the exception is logged, and "$$" is returned.
                        if (ds.Tables.Count == 1)
                        {
                            // 起始时间$$开始时间$$结束时间
                            result = ds.Tables[0].Rows[0]["fs"] + ":00-" + ds.Tables[0].Rows[0]["fe"] + ":00$" +
                                     ds.Tables[0].Rows[0]["ss"] + ":00-" + ds.Tables[0].Rows[0]["se"] + ":00$" +
                                     ds.Tables[0].Rows[0]["ts"] + ":00-" + ds.Tables[0].Rows[0]["te"] + ":00";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.Message);
            }
            return result;
        }

        [AjaxPro.AjaxMethod()]
        public string getEquipmentType(string keywordID, string accountid)
        {
            // Replies as "status$flag$message"; the default "0$0$" also covers a query that
            // returns no rows.
            string result = "0$0$";
            try
            {
                DataSet ds = DB.BU.DBkeyword.getEquipmentType(keywordID, accountid);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bool isYi = false;
                        bool isFei = false;
                        int num = 0;
                        int num1 = 0;
                        // Column 0 is the device type and column 1 a count: rows whose type is not
                        // "2" add to num and set isYi, while type "2" rows add to num1 and set
                        // isFei.
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][0].ToString() != "2")
                            {
                                //非移动
                                isYi = true;
                                num = num + int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                            else
                            {
                                //移动
                                isFei = true;
                                num1 = num1 + int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                        }
                        // Mixed devices give "0$1$" with a message listing num1 for mobile and num
                        // for non-mobile; for example rows (2,3) and (1,4) report 3 mobile and 4
                        // non-mobile. Only non-mobile rows give "0$0$", and only mobile rows give
                        // "2$0$".
                        if (isYi && isFei)
                        {
                            result = "0$1$所选关键词移动设备" + num1 + "个，非移动设备" + num + "个";
                        }
                        else if (isYi) //不存在，是列表中都是非移动
                        {
                            result = "0$0$";
                        }
                        else //是列表中都是移动 
                        {
                            result = "2$0$";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.Message);
                // Any exception, including a count that does not parse as an int, is logged and
                // returns "3$2$" with an error message.
                result = "3$2$获取关键词类型异常";
            }
            return result;
        }

        [AjaxPro.AjaxMethod()]
        public string getEquipmentType1(string roleid)
        {
            string result = "0$0$";
            try
            {
                // Counts by rule id, using the same classification and reply codes as
                // getEquipmentType.
                DataSet ds = DB.BU.DBkeyword.getEquipmentType1(roleid);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bool isYi = false;
                        bool isFei = false;
                        int num = 0;
                        int num1 = 0;
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][0].ToString() != "2")
                            {
                                //非移动
                                isYi = true;
                                num = num + int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                            else
                            {
                                //移动
                                isFei = true;
                                num1 = num1 + int.Parse(ds.Tables[0].Rows[i][1].ToString());

                            }
                        }
                        if (isYi && isFei)
                        {
                            result = "0$1$所选关键词移动设备" + num1 + "个，非移动设备" + num + "个";
                        }
                        else if (isYi) //不存在，是列表中都是非移动
                        {
                            result = "0$0$";
                        }
                        else //是列表中都是移动 
                        {
                            result = "2$0$";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.Message);
                result = "3$2$获取关键词类型异常";
            }
            return result;
        }

        [AjaxPro.AjaxMethod()]
        public string getEquipmentType2(string allkeywordID)
        {
            string result = "0$0$";
            try
            {
                // Counts over a list of keyword ids, using the same classification and reply codes
                // as getEquipmentType.
                DataSet ds = DB.BU.DBkeyword.getEquipmentType2(allkeywordID);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bool isYi = false;
                        bool isFei = false;
                        int num = 0;
                        int num1 = 0;
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][0].ToString() != "2")
                            {
                                //非移动
                                isYi = true;
                                num = num + int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                            else
                            {
                                //移动
                                isFei = true;
                                num1 = num1 + int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                        }
                        if (isYi && isFei)
                        {
                            result = "0$1$所选关键词移动设备" + num1 + "个，非移动设备" + num + "个";
                        }
                        else if (isYi) //不存在，是列表中都是非移动
                        {
                            result = "0$0$";
                        }
                        else //是列表中都是移动 
                        {
                            result = "2$0$";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.Message);
                result = "3$2$获取关键词类型异常";
            }
            return result;
        }

        [AjaxPro.AjaxMethod()]
        public string GetEquipmentDesPosType(int types)
        {
            string result = "";
            try
            {
                // Delegates the option HTML to share.GetRolegoalList with a second argument of 0;
                // on an exception a single option with value -1 is returned, so the dropdown still
                // shows an entry.
                result = Web3._0.Code.share.GetRolegoalList(types,0);
            }
            catch (Exception ex)
            {
                DB.Common.LogInfo.WLlog(ex.Message);
                result = "<option value='-1'>获取异常</option>";
            } 
            return result;
        }
    }
}
