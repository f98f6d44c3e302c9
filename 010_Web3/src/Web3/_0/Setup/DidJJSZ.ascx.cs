/*
 * Server side of an ASP.NET user control that exposes AjaxPro methods for configuring keyword
 * bidding rules. Page_Load registers the class so browser script can call its [AjaxMethod]
 * members. Those members return strings or bools that the page script parses, mostly '$'-delimited
 * status strings or comma-separated key=value lists. AddGoal validates and stores a new ranking
 * goal and returns refreshed option HTML. UpdateRule splits the selected keywords into rules to
 * create and existing rule ids to update or stop, and GetArraList1 turns stored rules back into
 * form field values. The getEquipmentType methods count keywords by device type, and all data
 * access goes through DBkeyword.
 */
using System;
using System.Data;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.Lib;
using DB.Common;
using System.Collections.Generic;
using DB.BU;
using Web3._0.Code;

using System.Web.Services;
using AjaxPro;
using ServerStart;

namespace Web3._0.Setup
{
    /// <summary>
    /// 角色配置
    /// </summary>
    public class DidJJSZ : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration on each load emits the AjaxPro client proxy for this type into the
            // page; without it the page script has no proxy for the methods below.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DidJJSZ));
        }
        /// <summary>
        /// 竞价策略值更新
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public string AddGoal(string info)
        {
            // Accepts either a single integer rank or a range 'a-b' whose two parts must both
            // parse as int. Example: '3-5' splits into {'3','5'} and passes, while '3-' or '-5'
            // leaves one part after empty entries are removed and is rejected. Results use '1$$$'
            // for success and '0$$$' plus a message for failure.
            if (info.Contains("-"))
            {
                string[] rang = info.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (rang.Length != 2) return "0$$$非法的数字！";
                int i;
                // Both parses write the same variable; only their success flags matter.
                if (!int.TryParse(rang[0], out i) || !int.TryParse(rang[1], out i))
                {
                    return "0$$$非法的数字！";
                }
            }
            else
            {
                int i;
                if (!int.TryParse(info, out i))
                {
                    return "0$$$非法的数字！";
                }
            }
            // Any existing goal row for this text is treated as a duplicate, and nothing is
            // inserted.
            DataSet ds = DBkeyword.GetRolegoalName(info);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return "0$$$您添加的策略已经存在！";
            }
            else
            {
                bool flag = DBkeyword.addGoal(info);
                if (!flag)
                {
                    return "0$$$执行失败！";
                }
                else
                {
                    // After the insert succeeds, the goal list is reloaded through the int
                    // overload and cached in session under 'rolegoalname'.
                    ds = DBkeyword.GetRolegoalName(1);
                    HttpContext.Current.Session["rolegoalname"] = ds;

                    StringBuilder sb = new StringBuilder();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Builds one <option> per goal row, with the id as the value and aname as
                        // the visible text.
                        sb.Append("<option value='").Append(row["id"]).Append("'>").Append(row["aname"]).Append("</option>");
                    }
                    // Marks the new goal as selected by rewriting its option text. Example: info
                    // '3' turns '>竞价排名3位' into " selected='selected'>竞价排名3位". If no option text
                    // matches, nothing is selected.
                    return "1$$$" + sb.Replace(">竞价排名" + info + "位", " selected='selected'>竞价排名" + info + "位");
                }
            }
        }
        //验证提交内容的正确性
        /// <summary>
        /// 规则添加、修改提交
        /// </summary>        
        [AjaxMethod]
        public bool UpdateRule(int oust, string keyname, string txtstring, int allfalg, string keyidCheck, int accountId, string strAdd, string strUpdate, double maxprice, double minprice, int roleGoalId, TFdesPosType posType, int state, string followUrl,
            int rolemodel, int maxpricemode, int execcnt,string equipmentNum, string setnature, string isforcestr)
        {
            // cc is the force flag written to the isforce fields. It follows isforcestr only when
            // the isforce app setting is '1'; otherwise it stays 0.
            int cc = 0;
            if (isforce == "1")
            {
                cc = isforcestr == "true" ? 1 : 0;
            }
            // When oust is 1, keyname is used directly as the comma list of rule ids to update,
            // and strAdd is kept as supplied.
            if (oust == 1)
            {
                strUpdate = keyname;
            }
            else
            {
                // When allfalg is 1, the add and update lists sent by the client are replaced by
                // lists rebuilt from the keyword rows returned for keyidCheck.
                if (allfalg == 1)
                {
                    DataSet ds = new DataSet();
                    ds = DBkeyword.Get_htdtableid(keyidCheck.ToString());

                    StringBuilder sbAdd = new StringBuilder();
                    StringBuilder sbUpdate = new StringBuilder();

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        bool flag = false;

                        // A row counts as having a live rule only when planid and groupid are both
                        // present and state is '0'. Otherwise roleid stays '0' and the keyword is
                        // treated as new.
                        if (row["planid"].ToString() == "" || row["groupid"].ToString() == "")
                        {
                            flag = false;
                        }
                        else
                        {
                            if (row["state"].ToString() == "0")
                            {
                                flag = true;
                            }
                            else
                            {
                                flag = false;
                            }
                        }

                        string roleid = "0";
                        // A roleid of '' or '0' also means there is no rule to update.
                        if (flag && row["roleid"].ToString() != "" && row["roleid"].ToString() != "0")
                        {
                            roleid = row["roleid"].ToString();
                        }

                        if (roleid == "0")
                        {
                            // Add entries have the form 'planid,groupid,keyid,price' and are
                            // joined by '||'. With state 2 every rule-less row is taken. Otherwise
                            // a device filter applies: equipmentNum '2' keeps machinetype '2', and
                            // any other value keeps machinetype '1' or '0'.
                            if (state == 2)
                                sbAdd.Append(row["planid"]).Append(",").Append(row["groupid"]).Append(",").Append(row["keyid"]).Append(",").Append(row["price"]).Append("||");
                            else
                            {
                                //设备类型 
                                if (equipmentNum == "2")
                                {
                                    if (row["machinetype"].ToString() == equipmentNum)
                                    {
                                        sbAdd.Append(row["planid"]).Append(",").Append(row["groupid"]).Append(",").Append(row["keyid"]).Append(",").Append(row["price"]).Append("||");
                                    }
                                }
                                else
                                {
                                    if (row["machinetype"].ToString() == "1" || row["machinetype"].ToString() == "0")
                                    {
                                        sbAdd.Append(row["planid"]).Append(",").Append(row["groupid"]).Append(",").Append(row["keyid"]).Append(",").Append(row["price"]).Append("||");
                                    }
                                }
                            }
                        }
                        else
                        {
                            //设备类型 
                            if (state == 2)
                                sbUpdate.Append(roleid).Append(",");
                            else
                            {
                                // Update entries are bare rule ids, each followed by ','. The same
                                // device filter decides which ones are kept.
                                if (equipmentNum == "2")
                                {
                                    if (row["machinetype"].ToString() == equipmentNum || state == 2)
                                    {
                                        sbUpdate.Append(roleid).Append(",");
                                    }
                                }
                                else
                                {
                                    if (row["machinetype"].ToString() == "1" || row["machinetype"].ToString() == "0" || state == 2)
                                    {
                                        sbUpdate.Append(roleid).Append(",");
                                    }
                                }
                            }
                        }
                    }
                    // These rebuilt lists carry no machine-type field, so the later loops add
                    // their items without filtering by device when allfalg is 1.
                    strAdd = sbAdd.ToString();
                    strUpdate = sbUpdate.ToString();
                }
            }
            bool flag2 = false;
            // Price checks run before any write: a maxprice above 999, or a minprice above
            // maxprice, rejects the whole request with false.
            if (maxprice > 999 || minprice > maxprice)
                return false;

            // Position types 100 and 101 require a non-empty follow URL unless the rules are being
            // stopped (state 2).
            if ((int)posType == 100 || (int)posType == 101)
            {
                if (state != 2)
                {
                    if (followUrl.Length <= 0) return false;
                }
            }

            // Any rolemodel outside 0..1 is coerced to 1.
            if (rolemodel < 0 || rolemodel > 1) rolemodel = 1;

            // Creation path: each '||' item becomes a TfRule. With state 2 nothing is created
            // here; only the stop below runs.
            if (strAdd != "" && state != 2)
            {
                List<TfRule> l = new List<TfRule>();
                string[] arrayAdd = strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var itemAdd in arrayAdd)
                {
                    string stritemAdd = itemAdd;
                    // Fields by position are: 0 plan, 1 unit, 2 keyword id, 3 old price, and 4
                    // machine type (client-supplied lists only, read further down). Because empty
                    // segments are removed, a blank field shifts every later position.
                    string[] arritemAdd = stritemAdd.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    TfRule r = new TfRule();
                    r.accountid = accountId;
                    r.planid = Convert.ToInt64(arritemAdd[0]);
                    r.unitid = Convert.ToInt64(arritemAdd[1]);
                    r.objtype = TKObjType.keyword;
                    r.objrealid = Convert.ToInt64(arritemAdd[2]);

                    r.maxprice = maxprice;
                    r.minprice = minprice;
                    r.rolegoalid = roleGoalId;
                    r.state = state;
                    r.creatorID = 0;
                    r.desPosType = posType;
                    r.url = followUrl.Trim();
                    r.rmodel = rolemodel;
                    r.maxpricemode = maxpricemode;
                    r.execcnt = (int)execcnt;
                    r.roleoldprice = Convert.ToDouble(arritemAdd[3]);
                    // equipmentNum and setnature must be numeric here; a non-numeric value throws
                    // inside the loop.
                    r.machinetype = int.Parse(equipmentNum);
                    r.setnature = Convert.ToInt32(setnature);
                    // Chained assignment: all three force flags start at cc and may then be
                    // overridden by pairs in txtstring.
                    r.isforce =
                    r.isforce1 =
                    r.isforce2 = cc;
                    // An empty txtstring means one setting for all three positions, so slots 2 and
                    // 3 copy slot 1's URL, position type, goal and model.
                    if (txtstring == "")
                    {
                        r.url2 = followUrl.Trim();
                        r.url3 = followUrl.Trim();
                        r.leftOfright2 = Convert.ToInt32(posType);
                        r.leftOfright3 = Convert.ToInt32(posType);
                        r.rolegoalid2 = roleGoalId;
                        r.rolegoalid3 = roleGoalId;

                        r.rmodel2 = rolemodel;
                        r.rmodel3 = rolemodel;
                    }
                    else
                    {
                        // Otherwise txtstring holds 'key=value' pairs separated by ','. Unknown
                        // keys are ignored, and slot fields that are not named keep their
                        // defaults. Example: 'url2=a,rmodel3=0' sets url2 to 'a' and rmodel3 to 0.
                        // A ',' inside a value splits the pair, and any text after a second '=' is
                        // dropped.
                        foreach (var item in txtstring.Split(','))
                        {
                            string item2 = item.ToString();
                            string[] item3 = item2.Split('=');
                            if (item3[0] == "url2")
                                r.url2 = item3[1].ToString();

                            if (item3[0] == "url3")
                                r.url3 = item3[1].ToString();

                            if (item3[0] == "leftOfright2")
                                r.leftOfright2 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "leftOfright3")
                                r.leftOfright3 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "rolegoalid2")
                                r.rolegoalid2 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "rolegoalid3")
                                r.rolegoalid3 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "rmodel2")
                                r.rmodel2 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "rmodel3")
                                r.rmodel3 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "isforce")
                                r.isforce = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "isforce1")
                                r.isforce1 = Convert.ToInt32(item3[1].ToString());

                            if (item3[0] == "isforce2")
                                r.isforce2 = Convert.ToInt32(item3[1].ToString());
                        }
                    }

                    //设备类型 
                    if (allfalg != 1)
                    {
                        // Client-supplied lists (allfalg not 1) are filtered by the fifth field,
                        // using the same device rule as above. Rebuilt lists were already
                        // filtered, so they are added as they are.
                        if (state == 2)
                            l.Add(r);
                        else
                        {
                            if (equipmentNum == "2")
                            {
                                if (arritemAdd[4] == equipmentNum)
                                {
                                    l.Add(r);
                                }
                            }
                            else
                            {
                                if (arritemAdd[4] == "1" || arritemAdd[4] == "0")
                                {
                                    l.Add(r);
                                }
                            }
                        }
                    }
                    else
                    {
                        l.Add(r);
                    }
                }

                // All collected rules are created in one call. flag2 is overwritten if an update
                // or stop follows, so the method returns the result of the last database call.
                flag2 = DBkeyword.CreateRule(l, TKObjType.keyword, accountId);
            }

            if (strUpdate != "")
            {
                string[] arrayUpdate = strUpdate.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                List<long> l = new List<long>();
                foreach (var item in arrayUpdate)
                {
                    string stritemUpdate = item;
                    // Client-supplied update items have the form 'id$machinetype' and are filtered
                    // by device. Rebuilt items are plain ids.
                    if (allfalg != 1)
                    {
                        string[] arritemUpdate = stritemUpdate.Split('$');
                        //设备类型 
                        if (state == 2)
                            l.Add(Convert.ToInt64(arritemUpdate[0]));
                        else
                        {
                            if (equipmentNum == "2")
                            {
                                if (arritemUpdate[1] == equipmentNum)
                                {
                                    l.Add(Convert.ToInt64(arritemUpdate[0]));
                                }
                            }
                            else
                            {
                                if (arritemUpdate[1] == "1" || arritemUpdate[1] == "0")
                                {
                                    l.Add(Convert.ToInt64(arritemUpdate[0]));
                                }
                            }
                        }
                    }
                    else
                        l.Add(Convert.ToInt64(stritemUpdate));
                }

                string updates = "";
                // State 2 stops the listed rules instead of updating their settings.
                if (state == 2)
                    flag2 = DBkeyword.StopRule(accountId, l.ToArray());
                else
                {
                    int machineTypeValue, setnatureValue;
                    // Device type and nature must parse as ints before updating; otherwise false
                    // is returned, even if rules were already created above.
                    if (!int.TryParse(equipmentNum, out machineTypeValue) || !int.TryParse(setnature, out setnatureValue))
                        return false;
                    // Maps the same txtstring keys onto column assignments: url to m2/m3,
                    // leftOfright to postype2/3, rmodel to rolemode2/3, plus goals and force
                    // flags. String values are wrapped in single quotes, with any single quote
                    // inside doubled.
                    if (txtstring != "")
                    {
                        foreach (var item in txtstring.Split(','))
                        {
                            string item2 = item.ToString();
                            string[] item3 = item2.Split('=');
                            if (item3[0] == "url2")
                                updates = updates + "m2='" + item3[1].ToString().Replace("'", "''") + "',";

                            if (item3[0] == "url3")
                                updates = updates + "m3='" + item3[1].ToString().Replace("'", "''") + "',";

                            if (item3[0] == "leftOfright2")
                                updates = updates + "postype2=" + Convert.ToInt32(item3[1].ToString()) + ",";
                            
                            if (item3[0] == "leftOfright3")
                                updates = updates + "postype3=" + Convert.ToInt32(item3[1].ToString()) + ",";
                            
                            if (item3[0] == "rolegoalid2")
                                updates = updates + "rolegoalid2=" + Convert.ToInt32(item3[1].ToString()) + ",";

                            if (item3[0] == "rolegoalid3")
                                updates = updates + "rolegoalid3=" + Convert.ToInt32(item3[1].ToString()) + ",";
                            
                            if (item3[0] == "rmodel2")
                                updates = updates + "rolemode2=" + Convert.ToInt32(item3[1].ToString()) + ",";

                            if (item3[0] == "rmodel3")
                                updates = updates + "rolemode3=" + Convert.ToInt32(item3[1].ToString()) + ",";
                            
                            if (item3[0] == "isforce")
                                updates = updates + "isforce=" + Convert.ToInt32(item3[1].ToString()) + ",";

                            if (item3[0] == "isforce1")
                                updates = updates + "isforce1=" + Convert.ToInt32(item3[1].ToString()) + ",";

                            if (item3[0] == "isforce2")
                                updates = updates + "isforce2=" + Convert.ToInt32(item3[1].ToString()) + ",";
                        }
                    }
                    else
                    {
                        // Without txtstring, slots 2 and 3 copy slot 1's model, trimmed URL,
                        // position type and goal.
                        updates = "rolemode2=" + rolemodel + ",rolemode3=" + rolemodel + ",m2='" + followUrl.Trim().Replace("'", "''") + "',m3='" + followUrl.Trim().Replace("'", "''") + "',postype2=" + Convert.ToInt32(posType) + ",postype3=" + Convert.ToInt32(posType) + ",rolegoalid2=" + roleGoalId + ",rolegoalid3=" + roleGoalId + ",";
                    }
                    // Device type, nature and the cc force flag are appended to every update, so
                    // these three columns are always written.
                    updates = updates + " machinetype=" + machineTypeValue + ",setnature = " + setnatureValue + ",isforce=" + cc + ",";
                    // The int state is cast to RoleState for the update call.
                    flag2 = DBkeyword.UpdateRule(updates, accountId, l.ToArray(), maxprice, minprice, followUrl.Trim(), roleGoalId, posType, (RoleState)state, false, rolemodel, maxpricemode, execcnt);
                }
            }

            return flag2;
        }

        /// <summary>
        /// 读取角色信息
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public string GetArraList1(int readlid)
        {
            StringBuilder sb = new StringBuilder();
            // Turns each rule row into 'field=value,' pairs keyed by client element names. Several
            // rows are joined into one string.
            DataSet ds = DBkeyword.Get_t_tf_role_ArraList(readlid);
            string selectpolicy_radio, selectpolicy_radioA, selectpolicy_radioB;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                sb.Append("idvlue=").Append(dr["id"]).Append(",");
                // The radio names are reset for each row. They pick which policy radio is checked
                // for the main slot and for slots A and B.
                selectpolicy_radio = "radio"; selectpolicy_radioA = "radioA"; selectpolicy_radioB = "radioB";

                sb.Append("roleModel=").Append(dr["rolemode"]).Append(",");
                sb.Append("roleModelA=").Append(dr["rolemode2"]).Append(",");
                sb.Append("roleModelB=").Append(dr["rolemode3"]).Append(",");

                bool isRoled = false;
                // A postype of 405 on a slot emits that slot's goal and switches its radio to the
                // table_C variant. If any slot matches, roleModelC=1 is added once.
                if (dr["postype"].ToString() == "405")
                {
                    sb.AppendFormat("rolegoalidC={0},", dr["rolegoalid"]);
                    selectpolicy_radio = "table_C_1_radio";
                    isRoled = true;
                }

                if (dr["postype2"].ToString() == "405")
                {
                    sb.AppendFormat("rolegoalidC_1={0},", dr["rolegoalid2"]);
                    selectpolicy_radioA = "table_C_2_radio";
                    isRoled = true;
                }

                if (dr["postype3"].ToString() == "405")
                {
                    sb.AppendFormat("rolegoalidC_2={0},", dr["rolegoalid3"]);
                    selectpolicy_radioB = "table_C_3_radio";
                    isRoled = true;
                }

                if (isRoled)
                    sb.Append("roleModelC=").Append("1").Append(",");

                // Goal 404 selects radio3 and emits no goal value. Goals 11 or 12 emit the
                // position type and the m1 URL and select radio2. Any other goal is emitted as
                // selrolegoal and keeps the radio chosen above.
                if (dr["rolegoalid"].ToString() == "404")
                {
                    selectpolicy_radio = "radio3";
                }
                else if (dr["rolegoalid"].ToString() == "11" || dr["rolegoalid"].ToString() == "12")
                {
                    sb.Append("selectDesPosType=").Append(dr["postype"]).Append(",");
                    sb.Append("txtFollowUrl=").Append(dr["m1"]).Append(",");
                    selectpolicy_radio = "radio2";
                }
                else
                {
                    sb.Append("selrolegoal=").Append(dr["rolegoalid"]).Append(",");
                }
                // Position types 1, 3 and 404 fill the position selectors, and 100 and 101 fill
                // the follow-type selectors. A key can appear twice in one row, for example
                // selectDesPosType from the goal 11/12 branch and again here.
                if (dr["postype"].ToString() == "1" || dr["postype"].ToString() == "3" || dr["postype"].ToString() == "404")
                {
                    sb.Append("selectDesPosType=").Append(dr["postype"]).Append(",");
                }
                if (dr["postype2"].ToString() == "1" || dr["postype2"].ToString() == "3" || dr["postype2"].ToString() == "404")
                {
                    sb.Append("selectDesPosTypeA=").Append(dr["postype2"]).Append(",");
                }
                if (dr["postype3"].ToString() == "1" || dr["postype3"].ToString() == "3" || dr["postype3"].ToString() == "404")
                {
                    sb.Append("selectDesPosTypeB=").Append(dr["postype3"]).Append(",");
                }
                if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                {
                    sb.Append("selectDesFollowType=").Append(dr["postype"].ToString()).Append(",");
                }
                if (dr["postype2"].ToString() == "100" || dr["postype2"].ToString() == "101")
                {
                    sb.Append("selectDesFollowTypeA=").Append(dr["postype2"].ToString()).Append(",");
                }
                if (dr["postype3"].ToString() == "100" || dr["postype3"].ToString() == "101")
                {
                    sb.Append("selectDesFollowTypeB=").Append(dr["postype3"].ToString()).Append(",");
                }
                sb.Append("selectpolicy_radio=").Append(selectpolicy_radio).Append(",");

                #region
                // Slots A and B repeat the goal rule with their own radio names and their m2 and
                // m3 URLs.
                if (dr["rolegoalid2"].ToString() == "404")
                {
                    selectpolicy_radioA = "radioC3";
                }
                else if (dr["rolegoalid2"].ToString() == "11" || dr["rolegoalid2"].ToString() == "12")
                {
                    sb.Append("selectDesPosTypeA=").Append(dr["postype2"]).Append(",");
                    sb.Append("txtFollowUrlA=").Append(dr["m2"]).Append(",");
                    selectpolicy_radioA = "radioC";
                }
                else
                {
                    sb.Append("selrolegoalA=").Append(dr["rolegoalid2"]).Append(",");
                }
                sb.Append("selectpolicy_radioA=").Append(selectpolicy_radioA).Append(",");


                if (dr["rolegoalid3"].ToString() == "404")
                {
                    selectpolicy_radioB = "radioD3";
                }
                else if (dr["rolegoalid3"].ToString() == "11" || dr["rolegoalid3"].ToString() == "12")
                {
                    sb.Append("selectDesPosTypeB=").Append(dr["postype3"]).Append(",");
                    sb.Append("txtFollowUrlB=").Append(dr["m3"]).Append(",");
                    selectpolicy_radioB = "radioD";
                }
                else
                {
                    sb.Append("selrolegoalB=").Append(dr["rolegoalid3"]).Append(",");
                }
                sb.Append("selectpolicy_radioB=").Append(selectpolicy_radioB).Append(",");

                #endregion
                sb.Append("txtMaxPrice=").Append(dr["maxprice"]).Append(",");
                sb.Append("txtMinPrice=").Append(dr["minprice"]).Append(",");
                sb.Append("execcnt=").Append(dr["execcnt"]).Append(",");
                sb.Append("pricemode=").Append(dr["maxpricemode"]).Append(",");

                // isNormalMode is 'true' only when all three slots share the same goal and
                // position type. They must also share the same trimmed URL for goals 11/12, or
                // otherwise the same model.
                string isNormalModel = "false";
                if (dr["rolegoalid"].ToString() == dr["rolegoalid2"].ToString() &&
                    dr["rolegoalid"].ToString() == dr["rolegoalid3"].ToString())
                {
                    if (dr["rolegoalid"].ToString() == "11" || dr["rolegoalid"].ToString() == "12")
                    {
                        if (dr["postype"].ToString() == dr["postype2"].ToString() &&
                            dr["postype"].ToString() == dr["postype3"].ToString() &&
                            dr["m1"].ToString().Trim() == dr["m2"].ToString().Trim() &&
                            dr["m1"].ToString().Trim() == dr["m3"].ToString().Trim())
                        {
                            isNormalModel = "true";
                        }
                    }
                    else
                    {
                        if (dr["postype"].ToString() == dr["postype2"].ToString() &&
                            dr["postype"].ToString() == dr["postype3"].ToString() &&
                            dr["rolemode"].ToString() == dr["rolemode2"].ToString() &&
                            dr["rolemode"].ToString() == dr["rolemode3"].ToString())
                        {
                            isNormalModel = "true";
                        }
                    }
                }
                sb.Append("isNormalMode=").Append(isNormalModel);
                sb.Append(",equipmentNum=").Append(dr["machinetype"]);
                //增加推啊属性
                sb.Append(",radiozrpm=").Append(dr["setnature"]);
                sb.Append(",chkisforce=").Append(dr["isforce"]);
                sb.Append(",chkisforce1=").Append(dr["isforce1"]).Append(",");
                sb.Append(",chkisforce2=").Append(dr["isforce2"]).Append(",");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 读取分时段时间
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public string GetSetTime()
        {
            // Returns three 'start:00-end:00' ranges joined by '$', built from the first row's
            // fs/fe, ss/se and ts/te. Example: fs 8 and fe 12 give '8:00-12:00'. When the result
            // is not a single table, or an exception is logged, the default '$$' is returned.
            string result = "$$";
            try
            {
                DataSet ds = DBkeyword.Get_t_p1_SetTime();
                if (ds != null)
                {
                    if (ds.Tables != null)
                    {
                        if (ds.Tables.Count == 1)
                        {
                            result = ds.Tables[0].Rows[0]["fs"] + ":00-" + ds.Tables[0].Rows[0]["fe"] + ":00" + "$" + ds.Tables[0].Rows[0]["ss"] + ":00-" + ds.Tables[0].Rows[0]["se"] + ":00" + "$" + ds.Tables[0].Rows[0]["ts"] + ":00-" + ds.Tables[0].Rows[0]["te"] + ":00";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 获取关键词类型
        /// </summary>
        /// <param name="keywordID"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string getEquipmentType(string keywordID, string accountid)
        {
            // The result has the form 'code$flag$message', and rows are (machinetype, count) pairs
            // where type '2' counts as mobile and anything else as non-mobile. A mixed selection
            // gives '0$1$' plus both counts, only non-mobile or no rows gives '0$0$', only mobile
            // gives '2$0$', and an exception gives '3$2$' plus a message. Example: rows ('1',3)
            // and ('2',2) report 2 mobile and 3 non-mobile.
            string result = "0$0$";
            try
            {
                DataSet ds = DBkeyword.getEquipmentType(keywordID, accountid);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bool pcFlag = false;
                        bool mFlag = false;
                        int pcCount = 0;
                        int mCount = 0;
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][0].ToString() != "2")
                            {
                                pcFlag = true;
                                pcCount += int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                            else
                            {
                                mFlag = true;
                                mCount += int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                        }

                        if (pcFlag && mFlag)
                        {
                            result = "0$1$" + "所选关键词移动设备" + mCount + "个，非移动设备" + pcCount + "个";
                        }
                        else if (pcFlag)
                            result = "0$0$";
                        else
                            result = "2$0$";
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                result = "3$2$获取关键词类型异常";
            }
            return result;
        }
        [AjaxMethod]
        /// <summary>
        /// 获取关键词类型-根据rule 规则id
        /// </summary>
        public string getEquipmentType1(string roleid)
        {
            string result = "0$0$";
            try
            {
                // Same classification as getEquipmentType, but the rows are looked up by rule id.
                DataSet ds = DBkeyword.getEquipmentType1(roleid);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bool pcFlag = false;
                        bool mFlag = false;
                        int pcCount = 0;
                        int mCount = 0;
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][0].ToString() != "2")
                            {
                                pcFlag = true;
                                pcCount += int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                            else
                            {
                                mFlag = true;
                                mCount += int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                        }

                        if (pcFlag && mFlag)
                        {
                            result = "0$1$" + "所选关键词移动设备" + mCount + "个，非移动设备" + pcCount + "个";
                        }
                        else if (pcFlag)
                            result = "0$0$";
                        else
                            result = "2$0$";
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                result = "3$2$获取关键词类型异常";
            }
            return result;
        }
        [AjaxMethod]
        /// <summary>
        /// 获取关键词类型-根据全部关键词id
        /// </summary>
        public string getEquipmentType2(string allkeywordID)
        {
            string result = "0$0$";
            try
            {
                // Same classification again, this time for the id list in allkeywordID.
                DataSet ds = DBkeyword.getEquipmentType2(allkeywordID);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bool pcFlag = false;
                        bool mFlag = false;
                        int pcCount = 0;
                        int mCount = 0;
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][0].ToString() != "2")
                            {
                                pcFlag = true;
                                pcCount += int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                            else
                            {
                                mFlag = true;
                                mCount += int.Parse(ds.Tables[0].Rows[i][1].ToString());
                            }
                        }

                        if (pcFlag && mFlag)
                        {
                            result = "0$1$" + "所选关键词移动设备" + mCount + "个，非移动设备" + pcCount + "个";
                        }
                        else if (pcFlag)
                            result = "0$0$";
                        else
                            result = "2$0$";
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                result = "3$2$获取关键词类型异常";
            }
            return result;
        }

        /// <summary>
        /// 根据设备类型获取排名策略
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetEquipmentDesPosType(int types)
        {
            string result = "";

            try
            {
                // Returns the option HTML for the device type. On error, a single option with
                // value -1 is returned instead.
                result = Web3._0.Code.share.GetRolegoalList(types, 0);
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                result = "<option value='-1'>获取异常</option>";
            }
            return result;
        }

        /// <summary>
        /// 检测历史id是否在运行状态
        /// </summary>
        /// <param name="historyId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string CheckRoleIsRun(string historyId)
        {
            // An empty id returns '0' without a query; otherwise the string from
            // getLastRoleIdByRoleid is returned unchanged.
            if (string.IsNullOrEmpty(historyId))
                return "0";
            return DBkeyword.getLastRoleIdByRoleid(historyId);
        }
        // 获取用户类型
        public HtUserMod userMod = UserCatch.Instance.GetUser();
        /// <summary>
        /// Read from the 'isforce' app setting when the type initialises. Only the value '1' lets
        /// UpdateRule use isforcestr.
        /// </summary>
        public static readonly string isforce = System.Configuration.ConfigurationSettings.AppSettings["isforce"];
    }
}
