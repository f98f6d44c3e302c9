/*
 * Builds SQL text through GetDataMySQL and, for price history, GetDataSQLiteHis. The work covers
 * scheduling a keyword's resends onto up to three cycle days inside an account's configured time
 * window, deleting a campaign with its roles, keywords and groups in one batch, listing regions,
 * reading keyword prices and positions, and pairing the latest history price row with a role id.
 * Ids arrive as strings and are turned into numeric literals or the word null by two private
 * helpers before being concatenated. In this file only the resend time travels as a parameter. The
 * methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using DataDB;

using DB.Common;
using IxnoFen;
using DB.Lib.Task;


namespace DB.BU
{
    /// <summary>
    /// Data-access helpers for keyword resend scheduling, campaign deletion, region lookups and
    /// last-role queries; every id taken from a string passes through SqlLong before it is placed
    /// in SQL text.
    /// </summary>
    public static partial class DBkeyword
    {

        /// <summary>
        /// Parses the text as a 64-bit integer and returns its digits, or the SQL keyword null when
        /// parsing fails. For example "42" gives 42, while "4x", "" or a null string give null, so
        /// a bad id yields a comparison that matches no rows.
        /// </summary>
        private static string SqlLong(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "null";
        }

        /// <summary>
        /// Turns a comma-separated id list into a SQL list by sending every trimmed part through
        /// SqlLong; e.g. "12, abc,7" becomes "12,null,7". An empty string splits into one empty
        /// part and also gives "null", so GetPrice's IN clause then matches nothing.
        /// </summary>
        private static string SqlNumberList(string values)
        {
            if (values == null) return "null";
            string[] parts = values.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = SqlLong(parts[i].Trim());
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// Returns a message string in every business case. cont is the number of days to fill (1,
        /// 2, anything else means all three), time is the resend time and cfID is the keyword's
        /// realid. A missing config or keyword row makes Rows[0] throw, and a non-numeric cont or
        /// time makes the parses throw.
        /// </summary>
        public static string SetWetTiao(string cont, string time, string cfID, string acountid)
        {
            DataSet CAtime = GetDataMySQL.GetDataSet("select * from t_al_config where accountid=" + SqlLong(acountid));
            // pos is read here but only used when the keyword already has type 2, where it decides
            // which of its existing days is kept.
            int pos = int.Parse(CAtime.Tables[0].Rows[0]["pos"].ToString());

            // Start and end keep only their clock part and are placed on today's date, so a
            // starttime of 08:30 becomes today 08:30:00. A time argument holding only a clock time
            // is also put on today by DateTime.Parse, so both sides compare on the same day.
            DateTime caTimes = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + DateTime.Parse(CAtime.Tables[0].Rows[0]["starttime"].ToString()).ToString(" HH:mm:ss"));
            DateTime caTimee = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + DateTime.Parse(CAtime.Tables[0].Rows[0]["endtime"].ToString()).ToString(" HH:mm:ss"));
            // Both bounds are inclusive: a time exactly equal to the start or end passes.
            if (DateTime.Parse(time) > caTimee || DateTime.Parse(time) < caTimes)
            {
                return "时间设置有误，应在系统时间范围内微调时间";
            }
            else
            {
                DataSet ydt = GetDataMySQL.GetDataSet("select * from t_al_pdinfo where realid=" + SqlLong(cfID) + " and accountid=" + SqlLong(acountid));

                string type = ydt.Tables[0].Rows[0]["type"].ToString();

                // Each query yields 400 minus the number of other type-2 keywords of this account
                // that use that day. Excluding cfID keeps the keyword's own current slot from
                // counting against it when it is rescheduled.
                string kq = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + SqlLong(acountid) + " and realid !=" + SqlLong(cfID) + " and parttime1 is not null ;";
                string kq2 = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + SqlLong(acountid) + " and realid !=" + SqlLong(cfID) + " and parttime2 is not null ;";
                string kq3 = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + SqlLong(acountid) + " and realid !=" + SqlLong(cfID) + " and parttime3 is not null ;";
                // The three statements go as one batch and are read back as Tables[0] to
                // Tables[2], in the order day 1, day 2, day 3.
                DataSet cont1 = GetDataMySQL.GetDataSet(kq + kq2 + kq3);
                int first = int.Parse(cont1.Tables[0].Rows[0][0].ToString());
                int second = int.Parse(cont1.Tables[1].Rows[0][0].ToString());
                int three = int.Parse(cont1.Tables[2].Rows[0][0].ToString());
                // q, w and r flag days 1, 2 and 3: 1 means that parttime column receives the new
                // time, 0 means it is set to null.
                int q = 0;
                int w = 0; int r = 0;
                int nums = int.Parse(cont);
                // For a keyword whose type is not 2, days are picked by most remaining room: the
                // largest count first, then for two days the larger of the other two, with ties
                // going to the earlier day. Example: first=10, second=30, three=20 and nums=2
                // picks day 2 as largest, then day 3 because 10 < 20, giving q=0, w=1, r=1.
                if (type != "2")
                {
                    if (first >= second && first >= three)
                    {
                        q = 1; if (nums == 1) { w = 0; r = 0; } else if (nums == 2) { if (second >= three) { w = 1; r = 0; } else { w = 0; r = 1; } } else { w = 1; r = 1; }
                    }
                    else
                        if (second >= first && second >= three)
                        {
                            w = 1;
                            if (nums == 1)
                            {
                                q = 0; r = 0;
                            }
                            else if (nums == 2)
                            {
                                if (first >= three) { q = 1; r = 0; } else { q = 0; r = 1; }
                            }
                            else { q = 1; r = 1; }

                        }
                        else
                            if (three >= first && three >= second)
                            {
                                r = 1;
                                if (nums == 1)
                                {
                                    q = 0; w = 0;
                                }
                                else if (nums == 2)
                                {
                                    if (first >= second) { q = 1; w = 0; } else { q = 0; w = 1; }
                                }
                                else { q = 1; w = 1; }
                            }
                }
                else
                {
                    // For a type-2 keyword, pos sets a rotation of days (pos 1: 1,2,3; pos 2:
                    // 2,3,1; otherwise 3,1,2). The first day in that rotation whose current
                    // parttime is non-empty is kept. If neither of the first two is set, the last
                    // day of the rotation is used.
                    if (nums == 1)
                    {

                        if (pos == 1)
                        {
                            if (ydt.Tables[0].Rows[0]["parttime1"] != null && ydt.Tables[0].Rows[0]["parttime1"].ToString() != string.Empty)
                            {
                                q = 1; w = 0; r = 0;
                            }
                            else if (ydt.Tables[0].Rows[0]["parttime2"] != null && ydt.Tables[0].Rows[0]["parttime2"].ToString() != string.Empty)
                            {
                                q = 0; w = 1; r = 0;
                            }
                            else { q = 0; w = 0; r = 1; }
                        }
                        else if (pos == 2)
                        {
                            if (ydt.Tables[0].Rows[0]["parttime2"] != null && ydt.Tables[0].Rows[0]["parttime2"].ToString() != string.Empty)
                            {
                                q = 0; w = 1; r = 0;
                            }
                            else if (ydt.Tables[0].Rows[0]["parttime3"] != null && ydt.Tables[0].Rows[0]["parttime3"].ToString() != string.Empty)
                            {
                                q = 0; w = 0; r = 1;
                            }
                            else { q = 1; w = 0; r = 0; }


                        }
                        else
                        {
                            if (ydt.Tables[0].Rows[0]["parttime3"] != null && ydt.Tables[0].Rows[0]["parttime3"].ToString() != string.Empty)
                            {
                                q = 0; w = 0; r = 1;
                            }
                            else if (ydt.Tables[0].Rows[0]["parttime1"] != null && ydt.Tables[0].Rows[0]["parttime1"].ToString() != string.Empty)
                            {
                                q = 1; w = 0; r = 0;
                            }
                            else { q = 0; w = 1; r = 0; }
                        }
                    }
                    else if (nums == 2)
                    {


                        // With two days, the day chosen by the same rotation rule is paired with
                        // whichever of the other two has more remaining room, the earlier day
                        // winning ties.
                        if (pos == 1)
                        {
                            if (ydt.Tables[0].Rows[0]["parttime1"] != null && ydt.Tables[0].Rows[0]["parttime1"].ToString() != string.Empty)
                            {
                                q = 1; if (second >= three) { w = 1; r = 0; } else { w = 0; r = 1; }
                            }
                            else if (ydt.Tables[0].Rows[0]["parttime2"] != null && ydt.Tables[0].Rows[0]["parttime2"].ToString() != string.Empty)
                            {
                                w = 1; if (first >= three) { q = 1; r = 0; } else { q = 0; r = 1; }
                            }
                            else { r = 1; if (first >= second) { q = 1; w = 0; } else { q = 0; w = 1; } }
                        }
                        else if (pos == 2)
                        {
                            if (ydt.Tables[0].Rows[0]["parttime2"] != null && ydt.Tables[0].Rows[0]["parttime2"].ToString() != string.Empty)
                            {
                                w = 1; if (first >= three) { q = 1; r = 0; } else { q = 0; r = 1; }
                            }
                            else if (ydt.Tables[0].Rows[0]["parttime3"] != null && ydt.Tables[0].Rows[0]["parttime3"].ToString() != string.Empty)
                            {
                                r = 1; if (first >= second) { q = 1; w = 0; } else { q = 0; w = 1; }
                            }
                            else
                            { q = 1; if (second >= three) { w = 1; r = 0; } else { w = 0; r = 1; } }


                        }
                        else
                        {

                            if (ydt.Tables[0].Rows[0]["parttime3"] != null && ydt.Tables[0].Rows[0]["parttime3"].ToString() != string.Empty)
                            {
                                r = 1; if (first >= second) { q = 1; w = 0; } else { q = 0; w = 1; }
                            }
                            else if (ydt.Tables[0].Rows[0]["parttime1"] != null && ydt.Tables[0].Rows[0]["parttime1"].ToString() != string.Empty)
                            {
                                q = 1; if (second >= three) { w = 1; r = 0; } else { w = 0; r = 1; }
                            }
                            else
                            { w = 1; if (first >= three) { q = 1; r = 0; } else { q = 0; r = 1; } }


                        }
                    }
                    else { q = 1; w = 1; r = 1; }




                }


                // Only the chosen days are checked, in day order, and the first one with remaining
                // room of 0 or less ends the call with its failure message before anything is
                // updated.
                if (q == 1)
                {
                    if (first <= 0) return "设置失败，固定周期第1天重发名额无剩余";
                }
                if (w == 1)
                {
                    if (second <= 0) return "设置失败，固定周期第2天重发名额无剩余";
                }
                if (r == 1)
                {
                    if (three <= 0) return "设置失败，固定周期第3天重发名额无剩余";
                }



                // Chosen days get the @time parameter and the others are set to null, so a
                // rescheduled keyword loses any day it no longer uses. For example q=0, w=1, r=1
                // gives parttime1=null, parttime2=@time, parttime3=@time.
                string day = " parttime1=" + (q == 1 ? "@time " : "null ") + ",parttime2=" + (w == 1 ? "@time " : "null ") + ",parttime3=" + (r == 1 ? "@time " : "null ");
                List<ParamInfo> param = new List<ParamInfo>();
                param.Add(new ParamInfo { myname = "@time", mytype = System.Data.DbType.String, value = time });
                // Sets type to 2 in the same statement, which sends later calls for this keyword
                // into the pos-based branch. Success means at least one row changed.
                if (GetDataMySQL.ExecNoQ("update t_al_pdinfo set type=2,  " + day + " where accountid=" + SqlLong(acountid) + " and realid=" + SqlLong(cfID), param) > 0)
                {
                    return "设置成功";
                }
                else
                {
                    return "设置失败，请检查！";
                }

            }
        }

        //删除推广计划
        public static string DeleteCampaign(string accountid, string CampaignId)
        {
            int temp = 0;
            // The role delete must run first because its EXISTS subquery finds roles through this
            // campaign's t_keyword rows; after the keyword delete those roles could no longer be
            // matched.
            string sqlCampaignRole = @"delete  from  t_tf_role  where accountid=" + SqlLong(accountid) + "  and  exists (select 1 from t_keyword b where b.campaignid=" + SqlLong(CampaignId) + " and  t_tf_role.id=b.roleid) ;";//角色
            string sqlKeyword = @" delete from t_keyword where   accountid=" + SqlLong(accountid) + " and campaignid=" + SqlLong(CampaignId) + "; ";//删除词第二步

            string sqlGroup = @" delete from t_group where   accountid=" + SqlLong(accountid) + " and campaignid=" + SqlLong(CampaignId) + ";"; //删除组第三步
            string sqlCampaign = "delete from t_campaign where accountid=" + SqlLong(accountid) + " and id=" + SqlLong(CampaignId) + ";";  //删除推广计划第四步
            try
            {
                // All four deletes are sent in one call, and a result above zero gives "1".
                temp = GetDataMySQL.ExecNoQ(sqlCampaignRole + sqlKeyword + sqlGroup + sqlCampaign);
            }
            catch (Exception ex)
            {
                // Any database error is swallowed and reported as "0", the same answer as deleting
                // nothing.
                temp = 0;
                return temp.ToString();
            }
            if (temp > 0)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }        

        /// <summary>
        /// 查询出所有省份出来
        /// </summary>
        /// <returns></returns>
        public static DataSet getALlProvince()
        {
            // Returns the rows with id up to 34 as the province list; cities are fetched
            // separately by parent id.
            string sql = "SELECT id,aname FROM t_jj_downloadname where id<=34";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;
        }

        /// <summary>
        /// 根据所选省份查询 城市出来
        /// </summary>
        /// <returns></returns>
        public static DataSet getCountryByP(string provinceid)
        {
            // Children of the given province, leaving out rows whose bid is 9999. A non-numeric
            // provinceid becomes parent=null and returns no rows.
            string sql = "select id,aname from t_jj_downloadname where bid!=9999 and parent=" + SqlLong(provinceid);
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;
        }
        /// <summary>
        /// 根据所选省份查询 城市出来
        /// </summary>
        /// <returns></returns>
        public static DataSet getCountryBy360(string provinceid)
        {
            // Same parent lookup as getCountryByP but filters on ID360 instead of bid, so the two
            // lists can differ for one province.
            string sql = "select id,aname from t_jj_downloadname where ID360!=9999 and parent=" + SqlLong(provinceid);
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;
        }
        
        //得到关键词价格
        public static DataSet GetPrice(string keyIDList)
        {
            // keyIDList is a comma-separated list of realids checked by SqlNumberList. An id
            // absent from t_keyword simply yields no row.
            string sql = "select realid,price from t_keyword where realid in(" + SqlNumberList(keyIDList) + ")";
            DataSet ds=GetDataMySQL.GetDataSet(sql);
            return ds;
        }
        public static DataSet GetLastPos(string realid)//得到最后的
        {
            // Returns postype and lastpos for this realid, or an empty table when none matches.
            string sql = "select postype,lastpos from t_keyword where realid =" + SqlLong(realid);
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            return ds;
        }
        #region   取得最后消费礼拜的角色id和角色信息  
        /// <summary>
        /// Result format is roleId$$planid,unitid,keyid,price,0. Example: history row 5,6,7,1.2
        /// with role 99 gives "99$$5,6,7,1.2,0". With no matching role it gives "0$$5,6,7,1.2,0",
        /// and with no history row just "0$$".
        /// </summary>
        public static string getLastRoleIdByRoleid(string historyid)
        {
            
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            // The history table is chosen by the current year and unpadded month, so only ids
            // logged in the current calendar month are found; month 3 is written as 3, not 03.
            // LIMIT keeps at most one row.
            string sql = string.Format(@"select planid,unitid,keyid,price from t_historyprice_{1}_{2} where id ={0} order by id desc limit 0,1  ", SqlLong(historyid), year, month);
            DataSet ds = GetDataSQLiteHis.GetDataSet(sql);//来源于行级消费日志表
            string newpricestr = "";
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // keyid, column 2 of the history row, is placed unquoted into the role query and
                // matched against objrealid.
                sql = string.Format(@"select id
                    from t_tf_role
                   where objrealid = {0} ",ds.Tables[0].Rows[0][2]);
                int dscount = ds.Tables[0].Columns.Count;
                string[] values = new string[dscount];
                for (int i = 0; i < dscount; i++)
                {
                    values[i] = ds.Tables[0].Rows[0][i].ToString();
                }
                // Every history column is joined in select order, then a trailing 0 is appended.
                newpricestr = string.Join(",", values) + ",0";
            }
            else
            {
                return "0$$" + newpricestr;
            }
            // The role is looked up through GetDataMySQL, not the history store that supplied the
            // price row.
            ds = GetDataMySQL.GetDataSet(sql);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][0].ToString() + "$$" + newpricestr;
            }
            else return "0$$" + newpricestr;
        }
        #endregion
    }

}
