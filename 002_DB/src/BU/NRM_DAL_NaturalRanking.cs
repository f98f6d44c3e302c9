/*
 * Lists one page of an account's keywords with their role state, then fills in each keyword's
 * latest natural-ranking fields. The page comes from MySQL through GetDataMySQL. The ranking data
 * comes from a monthly history table read through GetDataSQLiteHis. Rows are matched by realid.
 * The remaining methods look up campaigns and groups, set the role state for a list of realids,
 * and create or update three rank-band rows in t_p1.
 */
using System;
using System.Linq;
using System.Text;
using DB.Common;
using System.Data;
using DataDB;
using System.Text.RegularExpressions;

namespace DB.BU
{
    public class NRM_DAL_NaturalRanking
    {
        public NRM_DAL_NaturalRanking() { }


        /// <summary>
        /// 查询：获取 自然排名 信息
        /// </summary> 
        ///  <param name="cntAll">符合条件的总数</param>
        ///  <param name="listAll">符合条件的key1，key2，key3...组</param>
        public static DataSet Get_NaturalRanking_Infor(int userid, string strSort, string stor, string trealid, string zrealid, string keyword, int pagesize, int pageindex, int year, int month, out int cntAll, out string listAll)
        {
            // Precondition: trealid, zrealid and keyword are pasted unchanged after the account
            // filter. Each must be empty or start with its own " and ...".
            string sqlCount = "";
            StringBuilder sb = new StringBuilder();
            // url, checktime and naturepos start as empty strings or '0' so every row already has
            // these columns for the history merge below to overwrite.
            string sql = "select (select aname from t_campaign where id=p.campaignid ) as planname,";
            sql += "  (select aname from t_group where id=p.groupid ) as groupname,";
            sql += "  (select searchengineid from t_account where id=" + userid + ") as searchengineid,";
            sql += "  ''  as url, ";
            sql += "  ''  as checktime, ";
            sql += "  '0'  as naturepos, ";
            sql += "  p.aname as keyword,";
            sql += "  p.accountid,realid,";
            sql += "  p.id," ;

            sql += "   p.postype as kpostype,lastpos," ;
            sql += "  updatetime,";
            sql += "  t.setnature AS state ";
            sql += "  from t_keyword p ,t_tf_role t where p.realid = t.objrealid  and p.accountid = " + userid + trealid + zrealid + keyword;            


            // The count query wraps the query before ordering and paging are added, so cntAll
            // counts every match, not just the current page.
            sqlCount = " Select count(*) from ("+sql+")";

            // No space is added between strSort and "limit", so strSort must end with one.
            // Example: pageindex 3 and pagesize 20 give offset 40; pageindex 1 gives offset 0.
            sql = sql + "  order by " + stor + strSort + "limit " + pagesize + " offset " + ((pageindex - 1) * pagesize);            

            // The page comes back as table 0 and the count query's result as table 1; cntAll is
            // read from table 1 below.
            DataSet ds = GetDataMySQL.GetDataSet(sql, sqlCount);

            string str = string.Empty;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    // str and sb collect the same realids. str is trimmed for the IN list, while
                    // listAll keeps the trailing comma; for ids 5 and 9, str becomes "5,9" and
                    // listAll "5,9,".
                    str += dr["realid"].ToString()+",";
                    sb.Append(dr["realid"].ToString()).Append(",");
                }
            }

         str=   str.TrimEnd(',');
         // An empty page yields "0" so the IN list below is never empty.
         if (str.Length == 0)
             str = "0";


         // The table name comes from year and month as plain integers, so 2020 and 3 give
         // t_historyprice_2020_3. The inner max(id) keeps only the newest history row for each
         // accountid and keyid pair.
         string sql2 = @" select m1 as url,sdate as checktime,naturepos as naturepos,keyid   from  t_historyprice_{0}_{1} where id in( select " +
                                      " (select max(id) from  t_historyprice_{0}_{1} a where a.accountid=b.accountid and a.keyid=b.keyid ) as hisid " +
                              "     from  t_historyprice_{0}_{1} b  where   keyid in({2})    and accountid={3}  )";

         sql2 = string.Format(sql2, year,month,str,userid );

         DataSet dsHis = GetDataSQLiteHis.GetDataSet(sql2);

         if (dsHis != null && dsHis.Tables!=null && dsHis.Tables.Count > 0 && dsHis.Tables[0].Rows!=null && dsHis.Tables[0].Rows.Count > 0)
         {

             foreach (DataRow dr in dsHis.Tables[0].Rows)
             {
                 // A history row is copied only when exactly one page row has that realid.
                 // Keywords with no history keep their placeholder values.
                 DataRow[] drs = ds.Tables[0].Select("realid=" + dr["keyid"].ToString());

                 if (drs.Length == 1)
                 {
                     drs[0]["url"] = dr["url"];
                     drs[0]["checktime"] = dr["checktime"];
                     drs[0]["naturepos"] = dr["naturepos"];
                 }
             }
         }

            listAll = sb.ToString();

            cntAll = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;


        }


        /// <summary>
        /// 查询：获取  计划信息
        /// </summary>
        public static DataSet Get_campaign(int userid)
        {
            // Returns realid and name of every campaign for the account, one per row.
            string strsql = @"select realid,aname from  t_campaign  where accountid=" + userid;
            return GetDataMySQL.GetDataSet(strsql);
        }


        /// <summary>
        /// 查询：获取  组 信息
        /// </summary>
        public static DataSet Get_group(int realcampaignid)
        {
            // Groups are filtered by the campaign's realid, not its id.
            string strsql = @" select realid,aname from t_group where realcampaignid=" + realcampaignid;
            return GetDataMySQL.GetDataSet(strsql);
        }




        /// <summary>
        /// 设置：更新目标状态
        /// </summary>
        /// <param name="objrealid">  realid1，realid2，...</param>
        /// <param name="state">3重点5维护7暂停</param>
        public static int Updaterolegoalid(string objrealid, int state, int userid)
        {
            // Only comma-separated integers with optional minus signs and spaces pass, such as
            // "12, -3,7". Any other input, or null, returns 0 without touching the table.
            if (objrealid == null || !Regex.IsMatch(objrealid, @"^\s*-?\d+(\s*,\s*-?\d+)*\s*$"))
                return 0;
            string strsql = String.Format(@"update   t_tf_role set setnature={0} where  objrealid in({1})  and    accountid={2} ", state, objrealid, userid);
            return GetDataMySQL.ExecNoQ(strsql);
        }

        public static int addBaiduIPOutInterf(int m1, int m2, int m3, double mone1, double mone2, double mone3)
        {
            string strsql = "";
            string sls = "onetothree,fourtoseven,eighttoten";
            string[] slss = sls.Split(',');
            int q = 0;
            double refactor = 0;
            bool fe = false;
            // If any band row exists, each of the three bands is checked and then updated or
            // inserted on its own. If none exists, all three are inserted.
            string s = " select *from t_p1 where m1='onetothree' or m1='fourtoseven' or  m1='eighttoten'";
            DataSet ds = GetDataMySQL.GetDataSet(s);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int q1 = 0; q1 < slss.Length; q1++)
                {
                    // For each band, q and refactor take that band's arguments. fe stays true,
                    // meaning an insert is needed, until a row with that band name is found.
                    if (slss[q1] == "onetothree")
                    {
                        q = m1;
                        refactor = mone1;
                        fe = true;
                    }
                    if (slss[q1] == "fourtoseven")
                    {
                        q = m2;
                        refactor = mone2;
                        fe = true;
                    }
                    if (slss[q1] == "eighttoten")
                    {
                        q = m3;
                        refactor = mone3;
                        fe = true;
                    }


                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (ds.Tables[0].Rows[i]["m1"].ToString() == slss[q1].ToString())
                        {
                            fe = false;
                            // m3 is left out of the update when refactor is -1, so passing -1
                            // keeps the stored factor and changes only m2.
                            strsql += "update t_p1 set m2=" + q + (refactor != -1 ? ",m3=" + refactor : "") + " where m1='" + slss[q1].ToString() + "'; ";
                        }
                    }


                    if (fe)
                    {
                        // On insert, a factor of 0 leaves m3 out of the column list.
                        strsql += "insert into   t_p1(m1,m2" + (refactor == 0 ? "" : ",m3") + ") values('" + slss[q1].ToString() + "'," + q + (refactor == 0 ? "" : ("," + refactor)) + ");";
                    }
                }

            }
            else
            {
                // Example: m1=4 with mone1=0 gives an insert of 'onetothree' with m2=4 and no m3.
                strsql += "insert into   t_p1(m1,m2" + (mone1 == 0 ? "" : ",m3") + ") values('onetothree'," + m1 + (mone1 == 0 ? "" : ("," + mone1)) + ");";
                strsql += "insert into   t_p1(m1,m2" + (mone2 == 0 ? "" : ",m3") + ") values('fourtoseven'," + m2 + (mone2 == 0 ? "" : ("," + mone2)) + ");";
                strsql += "insert into   t_p1(m1,m2" + (mone3 == 0 ? "" : ",m3") + ") values('eighttoten'," + m3 + (mone3 == 0 ? "" : ("," + mone3)) + ");";

            }
            // Every statement is joined with ';' and sent in a single ExecNoQ call.
            return GetDataMySQL.ExecNoQ(strsql);
        }

        public static DataSet Gettp1List()
        {
            // Reads back the three band rows that addBaiduIPOutInterf maintains.
            string arr = " select * from t_p1 where m1='onetothree' or m1='fourtoseven' or  m1='eighttoten'";
            return GetDataMySQL.GetDataSet(arr);
        }
    }
}
