/*
 * Static data-access helpers that build SQL text from their arguments and run it through
 * DB.Common.GetDataMySQL or, for the per-month history tables t_historyprice_{year}_{month},
 * through DB.Common.GetDataSQLiteHis. They cover keyword lookups, IP list rows per account, price
 * and position trends that can reach into the previous month, campaign and group listings, a
 * column-visibility table, the three daily time slots, device-type counts and counters since the
 * latest login. The methods share no state and can be called in any order. Literal text goes
 * through EscapeSqlLiteral, while id lists are spliced in as ready comma-separated SQL fragments.
 */
using System;
using System.Text;
using System.Data;
namespace DB.BU
{
    public static partial class DBkeyword
    {
        #region  关键词否词跳转链接

        /// <summary>
        /// str_keywords is placed inside IN ( ... ) unchanged, so it must already be a
        /// comma-separated list of quoted literals; taskid narrows the match to one task.
        /// </summary>
        public static DataSet GetReckeywordID(string str_keywords, int taskid)
        {
            string str = string.Format("select ID from t_tj_keylist where taskid=" + taskid + " and keyword in ( " + str_keywords + ")");

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(str);

            return ds;
        }
        #endregion

        /// <summary>
        /// The argument is the whole SQL statement, not an id: it is handed to GetDataSet
        /// unchanged.
        /// </summary>
        public static DataSet Get_htdtableid(string downareaId)
        {
            return DB.Common.GetDataMySQL.GetDataSet(downareaId);
        }

        public static DataSet Getqscores(int accountid, string kid)
        {
            string kidstr = "";
            // An empty kid returns the qscore of every keyword of the account; otherwise kid is a
            // comma-separated realid list, e.g. "11,12" adds ' and realid in(11,12)'. Only the
            // empty string counts as no filter.
            if (kid != "")
                kidstr = " and realid  in(" + kid + ")";

            string strsql = "select qscore  from t_keyword  where   accountid = " + accountid + "  " + kidstr;

            return DB.Common.GetDataMySQL.GetDataSet(strsql);
        }

        public static DataSet Getrolestatus(int accountid, string kid)
        {
            string kidstr = "";
            // Same filter rule as Getqscores: an empty kid means all keywords of the account,
            // otherwise kid is a realid list.
            if (kid != "")
                kidstr = " and realid  in(" + kid + ")";

            string strsql = "select rolestatus  from t_keyword  where   accountid = " + accountid + "  " + kidstr;

            return DB.Common.GetDataMySQL.GetDataSet(strsql);
        }

        public static bool Update_matchtype(int account, string keyid, int matchtype)
        {
            // keyid is a comma-separated realid list; the result is true when ExecNoQ reports at
            // least one affected row and false otherwise.
            string strsql = "update  t_keyword  set matchtype=" + matchtype + " where accountid=" + account + " and realid in (" + keyid + ")  ;";
            return DB.Common.GetDataMySQL.ExecNoQ(strsql) > 0 ? true : false;
        }

        public static int Delet_white(int account, string ip)
        {
            // Removes the escaped ip value for this account from t_click_ip_blacklist; the result
            // is 1 when any row was affected and -1 when nothing matched.
            string strsql = "delete from t_click_ip_blacklist where accountid=" + account;

            strsql += " and  ip in('" + EscapeSqlLiteral(ip) + "')";

            return DB.Common.GetDataMySQL.ExecNoQ(strsql) > 0 ? 1 : -1;
        }

        public static int Add_white(int account, string ip)
        {
            // Inserts one row without looking for an existing one; Get_select_ip returns the rows
            // already stored for the same account and ip. Returns 1 on an affected row, -1
            // otherwise.
            string strsql = "insert into t_click_ip_blacklist(accountid,ip) values(" + account + ",'" + EscapeSqlLiteral(ip) + "')";
            return DB.Common.GetDataMySQL.ExecNoQ(strsql) > 0 ? 1 : -1;
        }

        /// <summary>
        /// Paged listing plus total count. account is spliced into IN (...), so it may be one id or
        /// a comma-separated id list; txt, when non-empty, is trimmed and matched exactly against
        /// ip.
        /// </summary>
        public static DataSet Get_white(string account, out int count, string txt, int pageSize, int pageIndex)
        {
            string strsql = "select * from t_click_ip_blacklist where ";
            string tj = "";
            if (txt != "" && txt != null)
            {
                // The fragment ends in 'and' because it is placed before the accountid condition
                // in both the page query and the count query, so both use identical filters.
                tj = " ip='" + EscapeSqlLiteral(txt.Trim().ToString()) + "' and";
            }
            // The offset is (pageIndex - 1) * pageSize, so pageIndex is 1-based: pageSize 20 and
            // pageIndex 3 give limit 20 offset 40, and pageIndex 0 yields a negative offset.
            strsql = strsql + tj + " accountid in (" + account + ") order by id desc , id limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;

            string strsql2 = "select count(*) from t_click_ip_blacklist  where " + tj + "  accountid in(" + account + ")";
            // The page query is passed first and the count query second, which is why the total is
            // read from Tables[1]; count(*) always returns one row, so Rows[0] exists.
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(strsql, strsql2);
            count = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// Overload with the same name that reads username and param2 from the account row rather
        /// than IP list rows.
        /// </summary>
        public static DataSet Get_white(int account)
        {
            string strsql = "select username,param2  from t_account  where ID=" + account;
            return DB.Common.GetDataMySQL.GetDataSet(strsql);
        }

        public static DataSet Get_select_ip(int account, string ip)
        {
            // Exact match on account and ip; an empty result means the pair is not stored yet.
            string sql = "select * from t_click_ip_blacklist where accountid=" + account + " and ip='" + EscapeSqlLiteral(ip) + "'";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 获取价格趋势
        /// </summary>
        /// <param name="id"></param>
        /// <param name="time"></param>
        /// <param name="date"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static DataSet Get_prictable(string id, DateTime time, DateTime date, int year, int month,int post,int timecout)
        {
            string sql1 = "";

            // With timecout above zero a second SELECT on the previous month's table is appended
            // with UNION ALL, so a window starting before the current month also gets the earlier
            // rows. Month 1 rolls back to month 12 of year - 1, and month 7 of year Y reads
            // t_historyprice_Y_6; month numbers are not zero-padded.
            if (timecout > 0)
            {
                sql1 = sql1 + " union all   select  * from t_historyprice_" + (month == 1 ? year - 1 : year) + "_" + (month == 1 ? 12 : month - 1) + " where keyid={2} and pos={5} and sdate>='{3}' and sdate<='{4}' ";
            }

            // The appended part reuses placeholders {2} to {5}, so one string.Format call fills
            // both SELECTs with the same keyid, pos and inclusive sdate window; {0} and {1} only
            // name the current month's table.
            string sql = "select * from t_historyprice_{0}_{1}  where keyid={2}   and pos={5} and sdate>='{3}' and sdate<='{4}' "+sql1+" ";

            // Both window bounds are written as yyyy-MM-dd HH:mm:ss text and compared inclusively
            // against sdate.
            sql = string.Format(sql, year, month, id, time.ToString("yyyy-MM-dd HH:mm:ss"), date.ToString("yyyy-MM-dd HH:mm:ss"),post);

            // History tables are read through GetDataSQLiteHis rather than the main connection.
            return DB.Common.GetDataSQLiteHis.GetDataSet(sql);
        }

        /// <summary>
        /// 获取搜索词
        /// </summary>
        /// <param name="id"></param>
        /// <param name="time"></param>
        /// <param name="date"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public static DataSet Get_despostype(string id, DateTime time, DateTime date, int year, int month, int timecout)
        {
            string sql1 = "";
            string dis = "";
            // The rows come out de-duplicated either way: with timecout above zero the plain UNION
            // removes duplicate (pos, postype, keyword) rows across both months, otherwise
            // DISTINCT is applied to the single table. The previous-month table is chosen as in
            // Get_prictable.
            if (timecout > 0)
            {
                sql1 = sql1 + " union   select  pos,postype,keyword from t_historyprice_" + (month == 1 ? year - 1 : year) + "_" + (month == 1 ? 12 : month - 1) + " d   where keyid={2} and sdate>='{3}' and sdate<='{4}'";
            }
            else
            {
                dis = " distinct ";
            }
            string sql = "select " + dis + " pos,postype,keyword from t_historyprice_{0}_{1} a  where keyid={2} and sdate>='{3}' and sdate<='{4}' " + sql1;

            // Unlike Get_prictable there is no pos filter, so the result lists every position and
            // position type seen for the keyid in the window.
            sql = string.Format(sql, year, month, id, time.ToString("yyyy-MM-dd HH:mm:ss"), date.ToString("yyyy-MM-dd HH:mm:ss"));

            return DB.Common.GetDataSQLiteHis.GetDataSet(sql);
        }

        /// <summary>
        /// 获取未暂停推广的计划
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet Get_TaoBaoTask(string accountid)
        {
            // accountid is inserted without quotes, so it must be numeric text; only campaigns
            // whose status is exactly '暂停推广' are left out, any other status text is kept.
            string sql = string.Format(" select * from t_campaign where accountid = {0} and status <> '暂停推广' ", accountid);
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        /// <summary>
        /// 获取计划下的推广组
        /// </summary>
        /// <param name="taskid"></param>
        /// <returns></returns>
        public static DataSet Get_TaoBaoGoods(string taskid)
        {
            // Lists every group whose campaignid equals taskid, whatever its status.
            string sql = string.Format(@" select * from t_group  where campaignid = {0} ", taskid);
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        #region 任务管理相关
        public static DataSet Get_t_tf_role_ArraList(long readID)
        {
            string str_sql = "Select * From t_tf_role Where id=" + readID;
            return DB.Common.GetDataMySQL.GetDataSet(str_sql);
        }
        #endregion

        #region 自定义表头
        /// <summary>
        /// 查看自定义表头表是否存在
        /// </summary>
        public static DataSet Get_t_visibleColumn_ExistOrNot()
        {
            // Queries the sqlite_master catalogue; a row comes back only when a table named
            // t_visibleColumn exists, so an empty result means it still has to be created with
            // Create_t_visibleColumn.
            string sql = "SELECT 1 FROM sqlite_master where type='table' and name='t_visibleColumn'";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 建表
        /// </summary>
        /// <returns></returns>
        public static bool Create_t_visibleColumn()
        {
            // Id is the primary key, which lets Update_t_visibleColumn overwrite the entry for an
            // id instead of adding a second one. CREATE TABLE without IF NOT EXISTS errors when
            // the table is already there, so Get_t_visibleColumn_ExistOrNot is the check to run
            // first.
            string sql = "CREATE TABLE t_visibleColumn(Id integer primary key ,allCheck integer,columnList text)";
            return Common.GetDataMySQL.ExecNoQ(sql) > 0 ? true : false;
        }

        /// <summary>
        /// 填加数据
        /// </summary>
        /// <param flag="id"></param>
        /// <returns></returns>
        public static bool Update_t_visibleColumn(int id, int allCheck, string columnList)
        {
            // REPLACE INTO inserts the row or replaces the one with the same Id, so each id keeps
            // exactly one allCheck and columnList pair; columnList is escaped as a string literal.
            string sql = "replace into t_visibleColumn (Id,allCheck,columnList) values(" + id.ToString() + "," + allCheck.ToString() + ",'" + EscapeSqlLiteral(columnList) + "')";
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0 ? true : false;
        }

        /// <summary>
        /// 读取数据表中的列表
        /// </summary>
        /// <param flag="id">主键flag</param>
        /// <returns></returns>
        public static DataSet Get_t_visibleColumn(int id)
        {
            // Returns no rows for an id that was never saved.
            string sql = "select allCheck,columnList from t_visibleColumn where id = " + id.ToString();
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        #endregion

        #region 暂停推广设置时段
        /// <summary>
        /// 查询暂停推广设置时段
        /// </summary>
        /// <returns></returns>
        public static DataSet Get_t_p1_SetTime()
        {
            // The query aggregates the t_p1 rows with m1 'roletime' and has no GROUP BY, so it
            // always yields exactly one row. When those rows are missing or their m2 values sum to
            // 0, every column takes its default (fs 8, fe 12, ss 12, se 18, ts 18, te 8);
            // otherwise each bound is m2 or m3 of the 'firsttime', 'secondtime' or 'thirdtime'
            // row, falling back to the same default when that value is null. The third slot, 18 to
            // 8, runs past midnight.
            string strSql = @"select case ifnull(sum(m2), 0) when 0 then 8   else ifnull((select m2 from t_p1 where m1 = 'firsttime'),8) end as fs,
                                                    case ifnull(sum(m2), 0) when 0 then 12  else ifnull((select m3 from t_p1 where m1 = 'firsttime'), 12) end as fe,
                                                    case ifnull(sum(m2), 0) when 0 then 12  else ifnull((select m2 from t_p1 where m1 = 'secondtime'), 12) end as ss,
                                                    case ifnull(sum(m2), 0) when 0 then 18  else ifnull((select m3 from t_p1 where m1 = 'secondtime'), 18) end as se,
                                                    case ifnull(sum(m2), 0) when 0 then 18  else ifnull((select m2 from t_p1 where m1 = 'thirdtime'), 18) end as ts,
                                                    case ifnull(sum(m2), 0) when 0 then 8   else ifnull((select m3 from t_p1 where m1 = 'thirdtime'), 8) end as te
                                        from t_p1 where m1='roletime'";
            return DB.Common.GetDataMySQL.GetDataSet(strSql);

        }
        #endregion


        /// <summary>
        /// 判断关键词任务是否存在.
        /// </summary>
        /// <param flag="realid"></param>
        /// <returns></returns>
        public static bool ValKeyWd(string keyid)
        {
            // keyid is inserted unquoted as a numeric realid; count(*) always returns one row, so
            // Rows[0] exists, and true means at least one keyword carries this realid.
            string sql = "select count(*) from t_keyword where realid=" + keyid;
            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            long count = long.Parse(ds.Tables[0].Rows[0][0].ToString());

            if (count > 0)
                return true;
            else
                return false;
        }

        #region 拿到设备类型
        public static DataSet getEquipmentType(string keyid, string accountid)
        {
            // "0" means no keyword filter, so all keywords of the account are counted; any other
            // value is a comma-separated realid list for IN (...).
            if (keyid != "0")
            {
                keyid = " and a.realid in(" + keyid + ")";
            }
            else
            {
                keyid = "";
            }

            // Counts keywords per machinetype after joining each keyword to its campaign and
            // account; only accounts with searchengineid 132 contribute, and accountid is inserted
            // unquoted.
            return DB.Common.GetDataMySQL.GetDataSet("select machinetype,count(0) as cnt from t_keyword a ,t_campaign b,t_account c where a.campaignid=b.id  and a.accountid=c.id and c.searchengineid=132 and a.accountid=" + accountid + "  " + keyid + "   group by machinetype  ");
        }
        /// <summary>
        /// 角色拿到设备类型
        /// </summary>
        /// <param name="roleid"></param>
        /// <returns></returns>
        public static DataSet getEquipmentType1(string roleid)
        {
            // Null or empty roleid returns null instead of a DataSet, as does a role list with no
            // row in the current month's history table, so callers must handle both.
            if (roleid == null || roleid == "")
            {
                return null;
            }

            // Only the current month's history table is searched, named from DateTime.Now without
            // zero padding, so month 4 gives the suffix _4.
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string sql = string.Format("select keyid from t_historyprice_{1}_{2} where roleid in ({0}) limit 0,1 ", roleid, year, month);
            DataSet ds = DB.Common.GetDataSQLiteHis.GetDataSet(sql);

            // The keyid of the first history row found is used as objrealid to find plan ids of
            // matching rules in t_tf_role, and the device types of those campaigns are then
            // counted on the main connection.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                sql = string.Format(@"select machinetype, count(0) as cnt
  from t_campaign
 where realid in (select planid
                    from t_tf_role
                   where objrealid = {0})
 group by machinetype", ds.Tables[0].Rows[0][0]);
            }
            else
            {
                return null;
            }

            return Common.GetDataMySQL.GetDataSet(sql);
        }
        /// <summary>
        /// 按关键词拿到设备分类
        /// </summary>
        /// <param name="allKidSql"></param>
        /// <returns></returns>
        public static DataSet getEquipmentType2(string allKidSql)
        {
            // allKidSql must be a complete SELECT whose rows have a machinetype column; it is
            // wrapped as a derived table and grouped. Null or empty input returns null.
            if (allKidSql == null || allKidSql == "")
            {
                return null;
            }


            return DB.Common.GetDataMySQL.GetDataSet("select machinetype,count(0) as cnt from  (" + allKidSql + " ) group by machinetype  ");
        }


        #endregion

        /// <summary>
        /// 统计今日 累计为达目标词  累计已降词  累计已降到最低价  累计已降价 公共方法
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet GetHisTongJi2(string username, string searchengine, string accountid)
        {
            // Counters since the most recent login: st of the t_login row with the highest id
            // becomes the lower sdate bound. Without a login row nothing else is queried and the
            // method returns null.
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string loginTime = string.Empty;//登陆时间            

            string logintimeSql = "select  st  from t_login order by id desc limit 0,1";

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(logintimeSql);


            DataSet dtall = null;

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The login time is parsed and rewritten in the yyyy-MM-dd HH:mm:ss layout used
                // for the sdate comparisons; a value DateTime.Parse cannot read throws
                // FormatException.
                loginTime = DateTime.Parse(ds.Tables[0].Rows[0][0].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                StringBuilder sb = new StringBuilder();

                // Three SELECTs joined by UNION ALL give one column, named after the first alias
                // secondnum, with one row per SELECT: the count of state 0 rows, the count of
                // state 0 rows with the given reason text, and the sum of oldprc - price over rows
                // where that drop is positive. All three read the current month's table only.
                sb.AppendFormat("SELECT   count( 0 ) AS secondnum FROM  t_historyprice_{0}_{1} ", year, month);

                sb.AppendFormat(" WHERE  state = 0 AND username = '{0}' AND searchengine = {1} ", EscapeSqlLiteral(username), searchengine);

                sb.AppendFormat(" and  sdate>='{0}' ", loginTime);

                sb.Append(" UNION ALL ");

                sb.AppendFormat(" SELECT   count( 0 ) AS thirdnum FROM   t_historyprice_{0}_{1} ", year, month);

                sb.AppendFormat(" WHERE   state = 0 AND username = '{0}' AND searchengine = {1} AND reason = '已达标，探寻最优价格完毕！' ", EscapeSqlLiteral(username), searchengine);

                sb.AppendFormat(" and  sdate>='{0}' ", loginTime);

                sb.Append(" UNION ALL ");

                sb.AppendFormat("select sum(oldprc-price) from  t_historyprice_{0}_{1} ", year, month);

                sb.AppendFormat("where  oldprc-price>0 AND username = '{0}' AND searchengine = {1}", EscapeSqlLiteral(username), searchengine);

                sb.AppendFormat(" and  sdate>='{0}' ", loginTime);
                //oktimes ok点击查询


                StringBuilder s = new StringBuilder();

                // Convert.ToInt32 throws FormatException for a non-numeric accountid before the
                // history query runs.
                s.AppendFormat("select oktimes from t_account where id={0}", Convert.ToInt32(accountid));

                DataSet dt1 = DB.Common.GetDataSQLiteHis.GetDataSet(sb.ToString());

                DataTable dt1table = dt1.Tables[0];

                // The tables are renamed so the combined DataSet holds them under the distinct
                // names dt1_his and dt2_t_account.
                dt1table.TableName = "dt1_his";

                dtall = new DataSet();

                DataSet dt2 = DB.Common.GetDataMySQL.GetDataSet(s.ToString());

                DataTable dt2table = dt2.Tables[0];

                dt2table.TableName = "dt2_t_account";

                // Copy is needed because a DataTable that already belongs to one DataSet cannot be
                // added to another; the copies keep the new names.
                dtall.Tables.Add(dt1table.Copy());

                dtall.Tables.Add(dt2table.Copy());
            }

            return dtall;
        }

        /// <summary>
        /// 统计今日 累计为达目标词  累计已降词  累计已降到最低价  累计已降价
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet GetHisTongJi(string username, string accountid)
        {
            // Figures since the latest login, returned as a one-table DataSet with columns
            // logintime1, keycnt, keycntGao and keycntff. Without a login row the table still has
            // those columns but no row.
            string year = DateTime.Now.Year.ToString();

            string month = DateTime.Now.Month.ToString();

            string loginTime = string.Empty;//登陆时间       

            //已达目标词
            int keycnt = 0;
            //已降词
            int keycntGao = 0;
            //已降价
            double keycntff = 0;

            string logintimeSql = "select  st  from t_login order by id desc limit 0,1";

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(logintimeSql);



            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Same login-time parsing as in GetHisTongJi2.
                loginTime = DateTime.Parse(ds.Tables[0].Rows[0][0].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                //已达目标词
                string sqlcount = @"select count(0) from (select  keyid from t_historyprice_{0}_{1} c where username='{2}' and  c.sdate>='{3}' group by keyid)";
                // keycnt counts distinct keyids with any history row for this username since
                // login; keycntGao below counts distinct keyids with at least one row where price
                // fell below oldprc.
                sqlcount = string.Format(sqlcount, year, month, EscapeSqlLiteral(username), loginTime);

                //已降词
                string sqlcount2 = @"select count(0) from (select  keyid from t_historyprice_{0}_{1} d where (d.price-d.oldprc)<0 and username='{2}'  and d.sdate>='{3}' group by keyid)";
                sqlcount2 = string.Format(sqlcount2, year, month, EscapeSqlLiteral(username), loginTime);

                // Both counts run in one call; Tables[0] answers the first query and Tables[1] the
                // second.
                ds = Common.GetDataSQLiteHis.GetDataSet(sqlcount, sqlcount2);

                if (ds != null && ds.Tables.Count > 1)
                {
                    keycnt = int.Parse(ds.Tables[0].Rows[0][0].ToString());

                    keycntGao = int.Parse(ds.Tables[1].Rows[0][0].ToString());
                }

                // Collects the distinct keyids whose price dropped since login and joins them into
                // a list: for ids 7 and 9 the loop yields "7,9," and TrimEnd leaves "7,9".
                string pricesql = @"select distinct  keyid from t_historyprice_{0}_{1} d where (d.price-d.oldprc)<0 and username='{2}' and d.sdate>='{3}' ";

                pricesql = string.Format(pricesql, year, month, EscapeSqlLiteral(username), loginTime);

                ds = Common.GetDataSQLiteHis.GetDataSet(pricesql);

                string keyids = string.Empty;

                StringBuilder sb = new StringBuilder();
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        sb.Append(dr[0].ToString()).Append(",");
                    }
                }
                keyids = sb.ToString();
                keyids = keyids.TrimEnd(',');

                // With no dropped keyword the list becomes "0", so the IN clause below is never
                // empty.
                if (keyids.Length == 0)
                    keyids = "0";

                // For each keyid, picks the t_cost_keyword row with the highest id among this
                // account's rows with clicks above 0, giving that keyword's latest click count.
                pricesql = "SELECT clicks ,keyid  FROM t_cost_keyword WHERE id in (SELECT max( cosword.id ) FROM             t_cost_keyword cosword   where clicks>0 and accountid =" + accountid + " and keyid in(" + keyids + ")  GROUP BY cosword.keyid  ) ";

                ds = Common.GetDataMySQL.GetDataSet(pricesql);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {

                    // This history query filters by accountid, whereas the two counts above filter
                    // by username.
                    pricesql = "  select (oldprc-price) as newprice,keyid from t_historyprice_{0}_{1} WHERE (price - oldprc) < 0 AND accountid={2} AND  sdate >='{3}' ";

                    pricesql = string.Format(pricesql, year, month, accountid, loginTime);

                    DataSet lishiJ = Common.GetDataSQLiteHis.GetDataSet(pricesql);

                    if (lishiJ != null && lishiJ.Tables.Count > 0 && lishiJ.Tables[0].Rows.Count > 0)
                    {
                        // Each drop row is matched to its keyid's latest clicks and adds drop ×
                        // clicks to keycntff: a drop of 0.5 with 40 clicks adds 20. A keyid with
                        // several drop rows adds once per row, and a keyid without a cost row adds
                        // nothing.
                        for (int i = 0; i < lishiJ.Tables[0].Rows.Count; i++)
                        {
                            // DataTable.Select filters in memory with the expression
                            // keyid=<value>, so the keyid must be numeric text.
                            DataRow[] rows = ds.Tables[0].Select("keyid=" + lishiJ.Tables[0].Rows[i]["keyid"].ToString());

                            if (rows.Length > 0)
                            {
                                keycntff += double.Parse(lishiJ.Tables[0].Rows[i]["newprice"].ToString()) * double.Parse(rows[0]["clicks"].ToString());
                            }
                        }
                    }
                }
            }

            DataSet dts = new DataSet();

            DataTable dt = new DataTable();

            dt.Columns.Add("logintime1", typeof(string));

            dt.Columns.Add("keycnt", typeof(int));

            dt.Columns.Add("keycntGao", typeof(int));

            dt.Columns.Add("keycntff", typeof(double));


            // The row is only added when a login time was found, so an empty table means no login
            // exists.
            if (loginTime.Length > 0)
            {
                DataRow dr = dt.NewRow();

                dr["logintime1"] = loginTime;

                dr["keycnt"] = keycnt;

                dr["keycntGao"] = keycntGao;

                dr["keycntff"] = keycntff;

                dt.Rows.Add(dr);
            }

            dts.Tables.Add(dt);

            return dts;
        }

        /// <summary>
        /// 获取登陆时间
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet getBaiDuTime(string accountid)
        {
            // Reads m3 of the t_p1 row keyed by m1 'offlinestat' and m2 equal to the escaped
            // accountid.
            return DB.Common.GetDataMySQL.GetDataSet("select m3 from t_p1 where m1= 'offlinestat' and m2='" + EscapeSqlLiteral(accountid) + "' ");
        }

        /// <summary>
        /// 获取花费比，点击量
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet GetClickCpc(string accountid)
        {
            // Sums clicks and cost per dt for the account and keeps the two latest dt values,
            // newest first; fewer rows come back when fewer days exist.
            return DB.Common.GetDataMySQL.GetDataSet(" select dt,sum(clicks) as sumclicks,sum(cost) as sumcost from  t_cost_keyword  where accountid=" + accountid + "   group by dt  order by dt desc  limit 0,2");
        }

        /// <summary>
        /// 添加修改降价词
        /// </summary>
        /// <param name="accountid"></param> 
        /// <param name="type"></param>  //fenleichaxun
        /// <param name="cpcprice"></param>
        /// <returns></returns>
        public static DataSet GetCpcKeyData(string accountid, string type, string cpcprice, string pindex)
        {
            // type "0" lists keywords priced above cpcprice, ranked by price × latest clicks
            // descending; type "1" lists keywords priced below it whose latest cost row has clicks
            // or impressions, ranked ascending. The latest cost row of a keyid is its row with the
            // highest id in t_cost_keyword. Any other type leaves both SQL strings empty.
            string sqlcnt = "";
            string sql = "";

            if (type == "0")
            {
                sqlcnt = "select count(0) from t_keyword a,t_campaign b,t_cost_keyword c  where a.realcampaignid=b.realid and a.accountid=" + accountid + " and a.price>" + cpcprice + " and a.realid=c.keyid and c.id in(select max(id) from t_cost_keyword group by keyid ) ";

                // Pages are fixed at 10 rows: pindex "3" gives limit 20,10. int.Parse throws on a
                // non-numeric pindex, and cpcprice is inserted unquoted as a number.
                sql = "select a.*,b.machinetype from t_keyword a,t_campaign b,t_cost_keyword c where  a.realcampaignid=b.realid and a.accountid=" + accountid + " and a.price>" + cpcprice + " and a.realid=c.keyid and c.id in(select max(id) from t_cost_keyword group by keyid ) order by a.price*c.clicks desc limit " + (int.Parse(pindex) - 1) * 10 + ",10";
            }
            else if (type == "1")
            {

                sqlcnt = "select count(0) from t_keyword a,t_campaign b ,t_cost_keyword c  where a.realcampaignid=b.realid and  a.accountid=" + accountid + " and a.price<" + cpcprice + " and  a.realid=c.keyid and c.id in(select max(id) from t_cost_keyword group by keyid ) and ( c.clicks>0 or c.imps>0) ";

                sql = "select a.*,b.machinetype from t_keyword a,t_campaign b,t_cost_keyword c  where a.realcampaignid=b.realid and  a.accountid=" + accountid + " and a.price<" + cpcprice + " and a.realid=c.keyid and c.id in(select max(id) from t_cost_keyword group by keyid )  and ( c.clicks>0 or c.imps>0) order by a.price*c.clicks   limit " + (int.Parse(pindex) - 1) * 10 + ",10";

            }
            // The page query comes first and the count second, so the total sits in Tables[1].
            return DB.Common.GetDataMySQL.GetDataSet(sql, sqlcnt);
        }

        /// <summary>
        /// 获取统计标题的 标题（包含首页  关键词前三页  等等）
        /// </summary>
        /// <param name="accountid"></param> 
        /// <param name="pos"></param> 
        /// <returns></returns>
        public static DataSet TJTitleCFB(string accountid, int pos)
        {
            // Returns one row with four counts for the account: all t_al_pdinfo rows, type 2 rows
            // whose parttime column for pos is filled, type 1 rows and type 0 rows.
            string zgs = "select count(0) as gs from t_al_pdinfo where accountid=" + accountid;
            // pos picks the column name, so pos 3 tests parttime3.
            string chongfu = "select count(0) as dr from t_al_pdinfo where accountid=" + accountid + " and type=2 and parttime" + pos + " is not null";
            string xiugai = "select count(0) as xh from t_al_pdinfo where accountid=" + accountid + " and type=1";
            string wei = "select count(0) as wei from t_al_pdinfo where accountid=" + accountid + " and type=0";
            string strsql = "select (" + zgs + ") as gs,(" + chongfu + ") as dr,(" + xiugai + ") as xh,(" + wei + ") as wei  ";
            return DB.Common.GetDataMySQL.GetDataSet(strsql);
        }
    }
}
