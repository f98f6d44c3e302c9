/*
 * Prepares natural-ranking queries and page fragments around NRM_DAL_NaturalRanking.
 * Get_NaturalRanking_Infor turns its filter arguments into SQL condition fragments and adds the
 * current year and month. Get_group and Get_campaign render HTML option lists. The remaining
 * methods turn DAL row counts into status text or concatenate a settings string. All methods are
 * static and share no state.
 */
using System;
using System.Text;
using System.Data;

namespace SydeRa
{
    public class NRM_BO_NaturalRanking
    {
        public NRM_BO_NaturalRanking()
        { }

        #region 取得 百度自然排名 数据
        /// <summary>
        /// 取得 推广管家 百度自然排名 数据
        /// </summary>
        public static DataSet Get_NaturalRanking_Infor(int userid, string strSort, string stor, int trealid, int zrealid, string keyword, int pagesize, int pageindex, out int couAll, out string listAll)
        {
            // Year and month are read from the server clock on each call and passed to the DAL
            // alongside the fragments.
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;

            string s_trealid = "";
            // A value of -1 means no campaign filter and leaves the fragment empty. A value of 42
            // gives "  and realcampaignid= 42". The group filter below works the same way.
            if (trealid.ToString() != "-1")
                s_trealid = "  and realcampaignid= " + trealid;
            string s_zrealid = "";
            if (zrealid.ToString() != "-1")
                s_zrealid = "  and realgroupid= " + zrealid;
            string s_keyword = "";
            // Single quotes are doubled, so a'b becomes like '%a''b%'. A null keyword passes this
            // check and becomes the empty pattern '%%'.
            if (keyword != "")
                s_keyword = " and p.aname like '%" + (keyword ?? "").Replace("'", "''") + "%'";
            return DB.BU.NRM_DAL_NaturalRanking.Get_NaturalRanking_Infor(userid, strSort, stor, s_trealid, s_zrealid, s_keyword, pagesize, pageindex, year, month,out couAll,out listAll);
        }


        //单元
        public static string Get_group(int realcampaignid)
        {
            StringBuilder sb = new StringBuilder();
            DataSet ds = DB.BU.NRM_DAL_NaturalRanking.Get_group(realcampaignid);
            // The placeholder option carries -1, the same value Get_NaturalRanking_Infor treats as
            // no filter. Only the first table is read, and only aname is HTML-encoded.
            sb.Append("<option  value='-1'>选择单元</option>");
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    sb.Append(" <option value='").Append(dr["realid"]).Append("'>").Append(System.Net.WebUtility.HtmlEncode(dr["aname"].ToString())).Append("</option>");
                }
            }
            return sb.ToString();
        }

        //计划
        public static string Get_campaign(int userid)
        {
            StringBuilder sb = new StringBuilder();
            DataSet ds = DB.BU.NRM_DAL_NaturalRanking.Get_campaign(userid);
            sb.Append("<option  value='-1'>选择计划</option>");
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append(" <option value='").Append(dr["realid"]).Append("'>").Append(System.Net.WebUtility.HtmlEncode(dr["aname"].ToString())).Append("</option>");
                }
            }
            return sb.ToString();
        }

        public static string Updaterolegoalid(string objrealid, int state, int userid)
        {
            // An empty id returns the failure text without calling the DAL. Otherwise success
            // means the DAL reported more than zero affected rows.
            if (objrealid != "")
            { if (DB.BU.NRM_DAL_NaturalRanking.Updaterolegoalid(objrealid, state, userid) > 0) return "修改成功"; else return "修改失败"; }
            else
            { return "修改失败"; }
        }

        public static string addBaiduIPOutInterf(int m1, int m2, int m3, double mone1, double mone2, double mone3)
        {
            if (DB.BU.NRM_DAL_NaturalRanking.addBaiduIPOutInterf(m1, m2, m3, mone1, mone2, mone3) > 0) return "保存成功"; else return "保存失败";
        }

        public static string Gettp1List()
        {
            string pidlist = "";
            DataSet ds = DB.BU.NRM_DAL_NaturalRanking.Gettp1List();
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each row adds a prefix chosen by m1, then m2, m3 and a semicolon. For
                    // example, m1 fourtoseven with m2 5 and m3 8 gives "selectAccountIDB,5,8;",
                    // while a row with any other m1 gets only "5,8;".
                    if (dr["m1"].ToString() == "onetothree")
                        pidlist = pidlist + "selectAccountIDA,";
                    if (dr["m1"].ToString() == "fourtoseven")
                        pidlist = pidlist + "selectAccountIDB,";
                    if (dr["m1"].ToString() == "eighttoten")
                        pidlist = pidlist + "selectAccountIDC,";
                    pidlist = pidlist + dr["m2"].ToString() + "," + dr["m3"].ToString() + ";";
                }
            }
            return pidlist;
        }





        #endregion

    }

}
