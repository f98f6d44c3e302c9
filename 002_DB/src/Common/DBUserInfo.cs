/*
 * Reads and updates account, campaign, privilege, price and cost-report rows through GetDataMySQL,
 * and calls the remote alrenoService._do for user spending and URL upload. The account list is
 * cached in the ASP.NET session under "AccountInfo". The three download methods follow a two-step
 * protocol: a starting call sets a reqflag on t_account or t_campaign, and later calls poll that
 * flag and map it to a downLoadStatusInfo. String arguments spliced into SQL text are first passed
 * through SqlNumber or SqlText; other values go in as DataDB.ParamInfo parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using GetData;
using System.Xml;
using IxnoFen;
using System.Web;
using System.Net;

namespace DB.Common
{
    public static class DBUserInfo
    {
        
        /// <summary>
        /// 获取用户有权限的账户列表
        /// </summary>
        public static List<JJB201005Account> GetMyAccountList(bool needNewSelect)
        {
            // Reloading first refreshes the session copy, so the session read below sees the fresh
            // list; the reload's own return value is discarded.
            if (needNewSelect)
                GetMyAccountList();

            // With no session entry the database is queried, which also fills the session. If a
            // forced reload found no rows, the session entry is left untouched, so a list cached
            // earlier is still returned.
            if (System.Web.HttpContext.Current.Session["AccountInfo"] != null)
                return (List<JJB201005Account>)System.Web.HttpContext.Current.Session["AccountInfo"];
            else
                return GetMyAccountList();
        }

        /// <summary>
        /// Loads every t_account row (the query has no user filter) into JJB201005Account objects,
        /// stores the list in the session and returns it; returns null when there is no DataSet or
        /// no rows.
        /// </summary>
        public static List<JJB201005Account> GetMyAccountList()
        {
            string sql = string.Format("select " +
                           " a.id,a.username,a.param2,a.searchengineid,a.displayname,a.password,a.reqflag," +
                           " a.reqstr,a.starttime,a.region,url,m1,a.pause,a.accountstate," +
                           " a.endtime,a.bindstate,a.qiao_username,a.qiao_password from t_account a");

            DataSet ds = GetDataMySQL.GetDataSet(sql);
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return null;
            // Capacity is preset to the row count because exactly one account is added per row.
            List<JJB201005Account> list = new List<JJB201005Account>(ds.Tables[0].Rows.Count);

            int accountid;
            JJB201005Account account;
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                accountid = Convert.ToInt32(dr["id"]);
                // NULL columns get defaults: an empty or DBNull starttime (DBNull.ToString() is
                // empty) becomes the current time, accountstate and bindstate become "0", and
                // param2, endtime and qiao_username become "". pause goes through int.Parse, so a
                // NULL or non-integer pause throws and aborts the whole load.
                account = new JJB201005Account()
                {
                    accountid = accountid,
                    username = dr["username"].ToString(),
                    searchid = Convert.ToInt32(dr["searchengineid"]),
                    url = dr["url"].ToString(),
                    groupurl = dr["m1"].ToString(),
                    sdate = dr["starttime"].ToString() == "" ? System.DateTime.Now : Convert.ToDateTime(dr["starttime"]),
                    region = dr["region"].ToString(),
                    Pause = int.Parse(dr["pause"].ToString()),
                    param2 = dr["param2"] is DBNull ? string.Empty : dr["param2"].ToString(),
                    accountstate = dr["accountstate"] is DBNull ? "0" : dr["accountstate"].ToString(),
                    endtime = dr["endtime"] is DBNull ? "" : dr["endtime"].ToString(),
                    bindstate = dr["bindstate"] is DBNull ? "0" : dr["bindstate"].ToString(),
                    qiao_username = dr["qiao_username"] is DBNull ? "" : dr["qiao_username"].ToString()
                };

                list.Add(account);
            }

            // The session write is guarded so the list is still returned when no HttpContext or
            // session is available.
            try
            {
                System.Web.HttpContext.Current.Session["AccountInfo"] = list;
            }
            catch { }

            return list;
        }

        /// <summary>
        /// Returns one account's searchengineid. A non-numeric id becomes 0 through SqlNumber; when
        /// no row matches, Rows[0] throws, so the id must exist.
        /// </summary>
        public static int GetAccountSerchengineid(string id)
        {
            id = SqlNumber(id);
            string sql = string.Format("select searchengineid from t_account  where id={0}", id);

            return System.Convert.ToInt32(GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0][0].ToString());
        }

        /// <summary>
        /// 返回同一渠道的账户列表键值对
        /// </summary>
        public static List<KeyValuePair<int, string>> GetMyDataAccountList(string accountid)
        {
            // An id that is not a number list is replaced by 0 before it is spliced into the
            // subquery.
            accountid = SqlNumber(accountid);
            // The subquery picks the given account's searchengineid, so the result holds every
            // account on that channel, the given one included; only column 0 (id) and column 1
            // (username) are used below.
            string sql = string.Format("select a.id,a.username,a.param2,a.searchengineid,a.displayname,a.password,a.reqflag," +
                           "a.reqstr,a.starttime,a.region,url,m1,a.pause from t_account a where a.searchengineid=(select searchengineid from t_account where id=" + accountid + " )");

            DataSet ds = GetDataMySQL.GetDataSet(sql);
            // null, not an empty list, signals no matches.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return null;
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();

            int accountid1;
            string username;
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                accountid1 = Convert.ToInt32(dr[0]);
                username = dr[1].ToString();
                list.Add(new KeyValuePair<int, string>(accountid1, username));
            }

            return list;
        }
        /// <summary>
        /// 获取子账户
        /// </summary>
        public static string getZiZhangHu(string acconutId)
        {
            // Result stays "" when no account matches; with several rows the last one decides.
            acconutId = SqlNumber(acconutId);
            string zzh = "";
            string sql = string.Format("select a.id,a.username,a.param2 from t_account a where id={0}", acconutId);

            DataSet ds = GetDataMySQL.GetDataSet(sql);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A NULL param2 counts as empty because DBNull.ToString() is empty, so the
                // username is used instead.
                if (string.IsNullOrEmpty(dr[2].ToString()))
                {
                    zzh = dr[1].ToString();
                }
                else
                {
                    zzh = dr[2].ToString();
                }

            }
            return zzh;

        }
        /// <summary>
        /// 获取用戶,账户消费(接口1)可用
        /// </summary>
        /// <param name="username">用戶名</param>
        /// <param name="sdate">开始时间</param>
        /// <param name="edate">结束时间</param>
        /// <param name="moneyMax">额度</param>
        /// <param name="moneyCost">消费</param>
        /// <param name="typeuser">推广类型</param>
        public static bool GetMyUserCost(string username, out DateTime sdate, out DateTime edate, out double moneyMax, out double moneyCost, out string typeuser)
        {
            // The out values get defaults first so every return path, the catch included, leaves
            // them assigned; they carry service data only when true is returned.
            sdate = DateTime.Now;
            edate = DateTime.Now;
            moneyCost = 0;
            moneyMax = 0;
            typeuser = "0";
            try
            {
                // Turns off the Expect: 100-continue handshake for HTTP requests process-wide
                // through ServicePointManager before the service call.
                ServicePointManager.Expect100Continue = false;
                DB.alrenoService._do getData = new DB.alrenoService._do();

                // The second argument is the username plus a fixed suffix passed through
                // Encrypt_DES, and the first is the encrypted username alone; the reply is passed
                // through Decrypt_DES and must then be valid XML.
                string pwd = username + "YOUR_SERVICE_KEY_SUFFIX";
                pwd = DB.BU.DESencrypt.Encrypt_DES(pwd);

                string data = BU.DESencrypt.Encrypt_DES(username);//加密
                string rt = getData.xsy2(data, pwd);
                //解密返回的加密结果
                rt = DB.BU.DESencrypt.Decrypt_DES(rt);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(rt);
                // Takes the first child of the document's first node; the attributes read below
                // live on that element, and s="1" marks success.
                XmlNode root = doc.ChildNodes[0].ChildNodes[0];

                if (root.Attributes["s"].Value.ToString() == "1")
                {
                    sdate = Convert.ToDateTime(root.Attributes["d1"].Value);
                    edate = Convert.ToDateTime(root.Attributes["d2"].Value);
                    moneyMax = Convert.ToDouble(root.Attributes["max"].Value);
                    moneyCost = Convert.ToDouble(root.Attributes["cost"].Value);
                    typeuser = root.Attributes["typeuser"].Value;
                    return true;
                }

                // On failure, a reply with more than two attributes is expected to carry de, whose
                // value is logged; with fewer, false is returned without logging.
                if (root.Attributes.Count > 2)
                {
                    LogInfo.WLlog(root.Attributes["de"].Value);
                }
                return false;
            }
            catch (Exception e)
            {
                // Malformed XML, a missing attribute, a failed conversion or a network error all
                // end here: the exception is logged and the defaults set above remain.
                LogInfo.WLlog(e.ToString());
                return false;
            }
        }

        /// <returns>是否下载完成</returns>
        public static downLoadStatusInfo DownLatestPlanListData(int accountid,int isFirst)
        {
            // Call once with isFirst = 1 to start a plan-list download, then poll with any other
            // value. The select runs on both kinds of call, so a deleted account is reported
            // before any update.
            string sql = string.Format("select reqflag,reqtime,reqstr from t_account where id=" + accountid);


            DataSet ds = GetDataMySQL.GetDataSet(sql);
            if(ds.Tables[0].Rows.Count ==0)
                return new downLoadStatusInfo(){status = downLoadStatus.下载失败,errorInfo="账户被删除"};
            // Starting call: reqflag 2 marks a plan-list request and reqtime records when it
            // began; in-progress is reported only if the update changed a row.
            if (isFirst == 1)
            {
                sql = "update t_account set reqflag =2,reqtime=@reqtime where id=@accid";
                List<DataDB.ParamInfo> parames = new List<DataDB.ParamInfo>();

                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@reqtime",
                    mytype = DbType.DateTime,
                    value = DateTime.Now
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@accid",
                    mytype = DbType.Int32,
                    value = accountid
                });
                bool flag = Convert.ToBoolean(GetDataMySQL.ExecNoQ(sql, parames) > 0);
                if (flag)
                {
                    return new downLoadStatusInfo()
                    {
                        status = downLoadStatus.下载中
                    };
                }
                else
                {
                    return new downLoadStatusInfo()
                    {
                       status=downLoadStatus.下载失败,errorInfo="更新数据库失败！"
                    };
                }
            }
            //都是请求中，请求完成，请求失败，类推


            int nFlag = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            //请求中
            if (nFlag == 4 || nFlag == 2)
            {
                // When polling, reqflag 2 (set by the starting call) or 4 means still running; 100
                // means failed, with reqstr (column 2) as the reason. Every other value, 0
                // included, counts as done.
                return new downLoadStatusInfo()
                {
                    status = downLoadStatus.下载中
                };
            }
            //请求失败
            else if (nFlag == 100)
            {
                return new downLoadStatusInfo()
                {
                    status = downLoadStatus.下载失败,
                    errorInfo=ds.Tables[0].Rows[0][2].ToString()
                };
            }
            //完成
            else
                return new downLoadStatusInfo()
                {
                    status=downLoadStatus.下载完成,
                    errorInfo=""
                };
        }

        /// <summary>
        /// Campaign version: the starting call sets reqflag 1 and updatetype on the listed
        /// campaigns and always reports in-progress, whatever the row count. Later calls check
        /// those rows: any at 1 or 2 means running, any at 100 means failure, otherwise done.
        /// Running and done both carry the account's reqstr.
        /// </summary>
        public static downLoadStatusInfo DownLatestPlanSubData(int accountid, long[] planrealids, bool isFirst,string typeCostDt)
        {
            // A null or empty id array is rejected before any SQL is built, since joining nothing
            // would leave "in()".
            if (planrealids == null || planrealids.Length == 0)
                return new downLoadStatusInfo()
                {
                    status=downLoadStatus.下载失败,errorInfo="没有选择下载对象！"
                };
            if (isFirst)
            {
                // Ids are turned into strings and comma-joined into the IN list; typeCostDt goes
                // through SqlNumber, so non-numeric text becomes 0.
                string sql7 = "update t_campaign set reqflag =1,updatetype=" +SqlNumber(typeCostDt)+" where  accountid=" + accountid + " and realid in(" + string.Join(",", IntArrayToStringArray.ConvertTo(planrealids)) + ")";
                GetDataMySQL.ExecNoQ(sql7);
                return new downLoadStatusInfo()
                {
                    status = downLoadStatus.下载中
                };
            }

            string sql = "select reqflag,reqstr,realid,aname from t_campaign where accountid=" + accountid + " and realid in(" + string.Join(",", IntArrayToStringArray.ConvertTo(planrealids)) + ")";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            // No rows means none of the requested campaigns exist for this account; this is
            // reported with the deleted-account message.
            if (ds.Tables[0].Rows.Count == 0)
                return new downLoadStatusInfo(){status = downLoadStatus.下载失败,errorInfo="账户被删除"};
            // DataTable.Select filters the fetched rows in memory; one campaign still at 1 or 2
            // keeps the whole batch in progress, even if others have already failed.
            if (ds.Tables[0].Select("reqflag=1 or reqflag=2").Length > 0)
            {
                sql = "select reqstr from t_account where id=" + accountid;
                ds = GetDataMySQL.GetDataSet(sql);
                return new downLoadStatusInfo(){ status = downLoadStatus.下载中,errorInfo=ds.Tables[0].Rows[0][0].ToString()};
            }
            // Failures are examined only once nothing is pending.
            DataRow[] drs = ds.Tables[0].Select("reqflag=100");

            if (drs.Length > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("如下推广计划下载失败：");
                foreach (var item in drs)
                {
                    // Each failed campaign adds a <br/>-separated line with its aname and reqstr,
                    // so the message is built as HTML.
                    sb.Append("<br/>").Append(item["aname"]).Append(" 原因：").Append(item["reqstr"]);
                }
                // Compared with the number of requested ids, not fetched rows. For 3 ids with 1
                // failed, the success section is added and lists campaigns whose reqflag is "0";
                // when every requested id failed, it is left out.
                if (drs.Length != planrealids.Length) 
                {
                    sb.Append("<br/>如下推广计划下载成功：");
                    foreach (DataRow item in ds.Tables[0].Rows)
                    {
                        if (item["reqflag"].ToString() == "0")
                        {
                            sb.Append("<br/>").Append(item["aname"]);
                        }                        
                    }
                }
                return new downLoadStatusInfo(){status = downLoadStatus.下载失败,errorInfo= sb.ToString()};
            }
            else
            {
                // Done: the account-level reqstr is returned as the message.
                sql = "select reqstr from t_account where id=" + accountid;
                ds = GetDataMySQL.GetDataSet(sql);
                return new downLoadStatusInfo(){status=downLoadStatus.下载完成,errorInfo= ds.Tables[0].Rows[0][0].ToString()};
            }
        }

        /// <summary>
        /// The starting call sets reqflag 1 and reqtime without first reading the account, so a
        /// missing id shows up as the update-failure message. Polling maps reqflag 1 or 3 to
        /// running, 0 to done and any other value to failed, and returns reqstr in every case.
        /// </summary>
        public static downLoadStatusInfo DownLatestData(int accountid,bool isFirst)
        {
            if (isFirst)
            {
                string sql = "update t_account set reqflag = 1,reqtime=@reqtime where id=@accid";
                List<DataDB.ParamInfo> parames = new List<DataDB.ParamInfo>();

                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@reqtime",
                    mytype = DbType.DateTime,
                    value = DateTime.Now
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@accid",
                    mytype = DbType.Int32,
                    value = accountid
                });
                bool flag = Convert.ToBoolean(GetDataMySQL.ExecNoQ(sql, parames) > 0);
                if (flag)
                {
                    return new downLoadStatusInfo()
                    {
                        status = downLoadStatus.下载中
                    };
                }
                else
                {
                    return new downLoadStatusInfo()
                    {
                        status = downLoadStatus.下载失败,
                        errorInfo="更新数据库失败！"
                    };
                }
            }
            //都是请求中，请求完成，请求失败，类推


            string sql1 = "select reqflag,reqtime,reqstr from t_account where id=" + accountid;


            DataSet ds = GetDataMySQL.GetDataSet(sql1);
            // On polling, a missing row is reported as a deleted account.
            if (ds.Tables[0].Rows.Count == 0)
                return new downLoadStatusInfo(){status= downLoadStatus.下载失败,errorInfo="账户被删除"};
            int nFlag = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            //请求中
            if (nFlag == 1 || nFlag == 3)
            {
                return new downLoadStatusInfo()
                {
                    status=downLoadStatus.下载中,
                    errorInfo= ds.Tables[0].Rows[0]["reqstr"].ToString()
                };
            }
            //0，完成
            else if (nFlag == 0)
            {
                return new downLoadStatusInfo()
                {
                    status = downLoadStatus.下载完成,
                    errorInfo=ds.Tables[0].Rows[0]["reqstr"].ToString()
                };
            }
            //请求失败
            else
                return new downLoadStatusInfo()
                {
                    status=downLoadStatus.下载失败,errorInfo=ds.Tables[0].Rows[0][2].ToString()
                };

        }

        /// <summary>
        /// Overwrites the stored password with newpsw for the given id; returns true when at least
        /// one row changed.
        /// </summary>
        public static bool UpdateAccountPsw(int accountid,string oldpsw,string newpsw) 
        {
            string sql = "update t_account set [password]=@psw where id=@accid";
            List<DataDB.ParamInfo> parames = new List<DataDB.ParamInfo>();

            parames.Add(new DataDB.ParamInfo() {
                 myname ="@psw",mytype = System.Data.DbType.String,value = newpsw
            });
            parames.Add(new DataDB.ParamInfo() { 
              myname="@accid",mytype= DbType.Int32,value = accountid
            });

            return Convert.ToBoolean(GetDataMySQL.ExecNoQ(sql, parames) > 0);
        }

        /// <summary>
        /// 上传url到中间站
        /// </summary>
        public static bool UpdateUrl(int accountid, string url,string jturl,int newoldflag)
        {
            //查询账户对应的用户名和渠道ID
            string sql = "select username,searchengineid from t_account where id=" + accountid;
            // When the account id has no row, nothing is sent or written and false is returned.
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The remote upload is best effort: network and other exceptions are logged and
                // the local update below runs anyway, so the return value reflects only the
                // database write.
                try
                {
                    ServicePointManager.Expect100Continue = false;
                    string username =ds.Tables[0].Rows[0][0].ToString();
                    string searchid =ds.Tables[0].Rows[0][1].ToString();
                    alrenoService._do obj = new alrenoService._do();
                    // The key is Encrypt_DES of username and searchid joined with no separator.
                    // The payload is a small XML document with un, se and url elements, also
                    // passed through Encrypt_DES.
                    string parament = BU.DESencrypt.Encrypt_DES(username+searchid);
                    // url is XML-escaped before it is concatenated into the payload.
                    string data = "<i><un>"+username+"</un><se>"+searchid+"</se><url>"+System.Security.SecurityElement.Escape(url)+"</url></i>";
                    data = BU.DESencrypt.Encrypt_DES(data); 
                    string resultData = obj.xsy4(data, parament);
                }
                catch (System.Net.WebException)
                {
                    LogInfo.WLlog("网络连接失败导致上传url失败！");
                }
                catch (Exception e)
                {
                    LogInfo.WLlog(e.ToString());
                }

                //更新本地保存的账户对应的url
                sql = "update t_account set [url]=@url,[m1]=@jturl,customerid=@newoldflag  where id=@accid";

                // url goes to url, jturl to m1 and newoldflag to customerid; m1 is the column
                // GetMyAccountList reads back as groupurl.
                List<DataDB.ParamInfo> parames = new List<DataDB.ParamInfo>();


                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@url",
                    mytype = DbType.String,
                    value = url
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@accid",
                    mytype = DbType.Int32,
                    value = accountid
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@jturl",
                    mytype = DbType.String,
                    value = jturl
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@newoldflag",
                    mytype = DbType.Int32,
                    value = newoldflag
                });

                // true only when a row was changed.
                return Convert.ToBoolean(GetDataMySQL.ExecNoQ(sql, parames) > 0);
            }
            else
                return false;

        }

        /// <summary>
        /// Appends a t_log row stamped with the current time; any exception, a database error
        /// included, is swallowed so a logging failure does not reach the caller.
        /// </summary>
        public static void WriteLog(string description, string detail)
        {
            try
            { 
            #region 写流程日志
                string sql = "insert into t_log(descript,detail,systime) values(@des,@det,@t)";
                List<DataDB.ParamInfo> parames = new List<DataDB.ParamInfo>();

                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@des",
                    mytype = DbType.String,
                    value = description
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@det",
                    mytype = DbType.String,
                    value = detail
                });
                parames.Add(new DataDB.ParamInfo()
                {
                    myname = "@t",
                    mytype = DbType.DateTime,
                    value = DateTime.Now
                });

                GetDataMySQL.ExecNoQ(sql, parames);
                #endregion
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// 获取用户功能权限信息
        /// </summary>
        public static DataSet GetUserPriv(string userid,string pid)
        {
            // Starts as an empty DataSet, so when the query throws, the method returns a DataSet
            // with no tables rather than null.
            DataSet ds = new DataSet();
            try
            {
                userid = SqlNumber(userid);
                pid = SqlNumber(pid);
                string strSQL = "select a.tpid,a.userid,a.startdate,a.enddate,a.state,a.rdate,b.name,b.url,b.type,a.cost,a.money from t_userpriv a "
                +" join  T_product_function b on a.tpid=b.pid where a.userid=" + userid;
                // SqlNumber leaves an empty pid empty, so this check still means no product
                // filter; a non-numeric pid has already become 0.
                if (!string.IsNullOrEmpty(pid))
                { 
                strSQL +=" and a.tpid="+pid;
                }
                ds = GetDataMySQL.GetDataSet(strSQL);
            }
            catch (System.Net.WebException)
            {
                LogInfo.WLlog("网络连接失败导致上传url失败！");
            }
            catch (Exception e)
            {
                LogInfo.WLlog(e.ToString());
            }            
            return ds;
        }

        /// <param name="userid">用户id</param>
        /// <param name="search">渠道1</param>
        public static DataSet GetUserPrivList(string userid, string search,string softType)
        {
            DataSet ds = new DataSet();
            try
            {
                userid = SqlNumber(userid);
                search = SqlNumber(search);
                string sqlText = "";
                // softType "1" limits rows to functions whose search is 0 or one of the given
                // channels (search may be a comma list, which SqlNumber accepts); softType "2"
                // returns all of the user's privileges whatever the channel. Both join t_userpriv
                // to t_product_function on pid = tpid and sort by tpid.
                if (softType == "1")
                {
                    sqlText = "select b.tpid,b.userid,b.startdate,b.enddate,"
                        + "b.state,b.rdate,b.cost,b.money,a.name,a.type,a.search,a.searchlist from t_product_function a ,t_userpriv b where a.pid=b.tpid "
                       + " and a.search in(0," + search + ") and b.userid=" + userid+" order by tpid";
                }
                else if (softType == "2")
                {
                    sqlText = "select b.tpid,b.userid,b.startdate,b.enddate,"
                        + "b.state,b.rdate,b.cost,b.money,a.name,a.type,a.search,a.searchlist from t_product_function a ,t_userpriv b where a.pid=b.tpid "
                       +" and b.userid=" + userid + " order by tpid";
                }
                ds = GetDataMySQL.GetDataSet(sqlText);
            }
            catch (Exception e)
            {
                LogInfo.WLlog(e.ToString());
            }
            return ds;
        }

        /// <summary>
        /// 提供TOB的数据
        /// </summary>
        public static DataSet GetAllFunctions(string userid)
        {
            DataSet ds = new DataSet();
            try
            {
                userid = SqlNumber(userid);
                // The left join keeps every function; startdate, enddate, cost and money are NULL
                // where the user has no privilege row. Rows are sorted by search, then pid.
                string strSQL = string.Format(@"select a.pid,a.name,a.url,a.type,a.description,a.searchlist,
                                                b.startdate, b.enddate,b.cost,b.money  
                                            from t_product_function a
                                            left join t_userpriv b on a.pid=b.tpid and b.userid={0}
                                            order by search,pid", userid);
                ds = GetDataMySQL.GetDataSet(strSQL);
            }
            catch (System.Net.WebException)
            {
                LogInfo.WLlog("网络连接失败导致上传url失败！");
            }
            catch (Exception e)
            {
                LogInfo.WLlog(e.ToString());
            }
            return ds;
        }

        /// <summary>
        /// 产品价格表
        /// </summary>
        public static DataSet GetPricesByFunctionID(string functionid)
        {
            DataSet ds = new DataSet();
            try
            {
                functionid = SqlNumber(functionid);
                // Price options for one function, cheapest first; an invalid id becomes 0.
                string strSQL = "select id,money,quota,months from t_s_prices where functionid=" + functionid+" order by money";
                ds = GetDataMySQL.GetDataSet(strSQL);
            }
            catch (System.Net.WebException)
            {
                LogInfo.WLlog("网络连接失败导致上传url失败！");
            }
            catch (Exception e)
            {
                LogInfo.WLlog(e.ToString());
            }
            return ds;
        }

        public static DataSet GetFunctionByID(string pid)
        {
            DataSet ds = new DataSet();
            try
            {
                pid = SqlNumber(pid);
                string strSQL = string.Format("Select PID,NAME,URL,PRICE,TYPE,DESCRIPTION,SEARCH From T_product_function WHERE PID={0}", pid);
                ds = GetDataMySQL.GetDataSet(strSQL);
            }
            catch (System.Net.WebException)
            {
                LogInfo.WLlog("网络连接失败导致上传url失败！");
            }
            catch (Exception e)
            {
                LogInfo.WLlog(e.ToString());
            }
            return ds;
        }

        /// <summary>
        /// Sends five SELECTs in one batch, so the DataSet holds five tables in this order: totals,
        /// daily rows, top keywords, cost per plan and cost per area. startime is the exclusive
        /// upper bound of the main window and the adjusted endtime is its lower bound; startime1
        /// opens the comparison window, which ends where the main one begins.
        /// </summary>
        public static DataSet GetAcountCostPlay( string startime,string endtime,string startime1,string acid)
        {
            acid = SqlNumber(acid);
            startime = SqlText(startime);
            startime1 = SqlText(startime1);
            DataSet ds = new DataSet();
            string Strsql;
            // endtime is parsed and rebuilt rather than escaped, and an unparsable value throws
            // here. Example: an endtime on day D becomes D-1 at 23:59:59, so with >= the main
            // window starts at day D.
            DateTime dt = DateTime.Parse( endtime);
            dt = dt.AddDays(-1);
            endtime = dt.ToString("yyyy-MM-dd") + " 23:59:59";
            // Table 0: two summary rows, dt1 '1' for the main window and '2' for the comparison
            // window, with ifnull turning an empty sum into 0. The differing dt1 values keep UNION
            // from merging equal totals.
            Strsql = "select ifnull(sum(cost),0) as sumcost,ifnull(sum(clks),0) sumclks, '1' as dt1 "                
                +" from t_account_cost_daily where accountid="+acid+"  and datetime(dt)<'" + startime + "' and datetime(dt)>='" + endtime + "' union "
                +" select ifnull(sum(cost),0) as sumcost,ifnull(sum(clks),0) sumclks, '2' as dt1 "
                + " from t_account_cost_daily where accountid=" + acid + "  and datetime(dt)<'" + endtime + "' and datetime(dt)>='" + startime1 + "';";

            // Table 1: daily rows of the main window with cost per click as pingjun; ifnull gives
            // 0 when the ratio is NULL, as when clks is 0.
            Strsql += " select dt,cost,clks,ifnull(cost/clks,0) as pingjun,imps from t_account_cost_daily  where accountid="+acid+" and datetime(dt)<'" + startime + "' and datetime(dt)>='" + endtime + "' order by dt ;";

            // Table 2: the 20 costliest keywords in the main window, grouped by keyid. bzdj is
            // their cost per click there, szdj the same keyword's cost per click in the comparison
            // window (0 when absent), and pingjunpaiming is sum(avgrank*imps)/sum(imps) over rows
            // with avgrank above 0. Example: ranks 2 and 4 with 100 and 300 impressions give
            // (200+1200)/400 = 3.5.
            Strsql += "select keyname,sum(cost)/sum(clicks) as bzdj,"
                    +" (select ifnull(sum(cost)/sum(clicks),0.0) from t_cost_keyword   "
                    +"  where accountid=" + acid + "  and  keyid=a.keyid"
                    + "  and cost>0  and datetime(dt)>='" + startime1 + "' and datetime(dt)<'" + endtime + "')" 
                    +"  as szdj, sum(cost) as cost, sum(clicks) as clicks, sum(imps) as imps "
                    + ",ifnull((select sum(avgrank*imps)/(sum(imps))  from t_cost_keyword"
                    +" where  keyid=a.keyid and avgrank>0 and datetime(dt)>='" + endtime + "' and datetime(dt)<'" + startime + "' ),0.0) as pingjunpaiming  "
                    + " from   t_cost_keyword a where accountid="+acid+" and datetime(dt)<'"+startime+"'  and  datetime(dt)>='" + endtime + "' and cost>0  group by keyid  order by   sum(cost) desc  limit 0,20;";

            // Table 3: total cost per planname, highest first.
            Strsql += " select sum(cost) as sumplancost, planname from t_campaign_cost_daily "
                   +" where   accountid="+acid+" and   datetime(dt)<'"+startime+"' and datetime(dt)>='"+endtime+"'  group by planname order by sumplancost desc;";

            // Table 4: total cost per areaname, highest first.
            Strsql += " select sum(cost) as areacost,areaname from t_cost_area"
                   +" where  accountid="+acid+" and datetime(dt)<'"+startime+"' and datetime(dt)>='"+endtime+"'"
                   + "  group by areaname  order by areacost desc ; ";

            ds = GetDataMySQL.GetDataSet(Strsql);
            return ds;
        }

        /// <summary>
        /// Distinct campaign realids that have keyword-cost rows for the account strictly between
        /// endtime and startime; both bounds are exclusive and startime is the later one.
        /// </summary>
        public static DataSet GetAcountdistinct( string startime, string endtime, string acid)
        {
            acid = SqlNumber(acid);
            startime = SqlText(startime);
            endtime = SqlText(endtime);
            DataSet ds = new DataSet();
            string StrSql = "select distinct b.realid from "
                +"  t_cost_keyword a,t_campaign b  "
                +"  WHERE   a.accountid = "+acid+" and a.planrealid=b.realid AND a.dt < '"+startime+"' AND a.dt > '"+endtime+"' ";
            ds = GetDataMySQL.GetDataSet(StrSql);
            return ds;
        }

        /// <summary>
        /// Total keyword cost of one campaign in the same exclusive window, with its realid and
        /// aname.
        /// </summary>
        public static DataSet Getdistinct(string startime, string endtime, string acid, string realid)
        {
            acid = SqlNumber(acid);
            realid = SqlNumber(realid);
            startime = SqlText(startime);
            endtime = SqlText(endtime);
            DataSet ds = new DataSet();
            string StrSql = "select  sum(a.cost) as cost, b.realid,aname from  "
                + "  t_cost_keyword a,t_campaign b  "
                +"  WHERE  b.realid ="+realid+" and a.accountid = "+acid+" and a.planrealid=b.realid AND a.dt < '"+startime+"' AND a.dt > '"+endtime+"'";
            ds = GetDataMySQL.GetDataSet(StrSql);
            return ds;
        }

        /// <summary>
        /// Summed area cost for the account in the exclusive window between endtime and startime.
        /// </summary>
        public static DataSet GetAreaname(string startime, string endtime, string acid) 
        {
            acid = SqlNumber(acid);
            startime = SqlText(startime);
            endtime = SqlText(endtime);
            DataSet ds=new DataSet();

            string StrSql = "select areaname,sum(cost)as cost from "
                +"  t_cost_area  "
                +"   where accountid = "+acid+"   AND dt < '"+startime+"' AND dt > '"+endtime+"' ";
            ds = GetDataMySQL.GetDataSet(StrSql);
            return ds;
        }
        /// <summary>
        /// Daily cost and clicks for the account in the exclusive window, ordered by date.
        /// </summary>
        public static DataSet GetAcountDatePlay(string startime, string endtime, string startime1, string acid)
        {
            acid = SqlNumber(acid);
            startime = SqlText(startime);
            endtime = SqlText(endtime);
            DataSet ds = new DataSet();
            string Strsql;
            Strsql = "select accountid, dt,cost,clks from t_account_cost_daily  where dt>'" + endtime + "' and dt<'" + startime + "' and accountid=" + acid + " order by dt";

            ds = GetDataMySQL.GetDataSet(Strsql);
            return ds;
        }

        /// <summary>
        /// 获取账户的商桥状态
        /// </summary>
        public static DataSet GetShangQiaoBindStatus(string acid)
        {
            // Returns the whole t_account row, which includes the bindstate and qiao_username
            // columns that GetMyAccountList reads.
            acid = SqlNumber(acid);
            string sql = "select * from t_account where id=" + acid;
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 只允许数字或以逗号分隔的数字列表拼入SQL
        /// </summary>
        private static string SqlNumber(string value)
        {
            // null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value))
                return value;
            // Every comma-separated part must parse as an invariant-culture number with an
            // optional sign and decimal point, or the whole value becomes "0". Example: "12, 34"
            // is returned unchanged (parts are trimmed only for the check) and "1.5" passes, while
            // "12a" or "1,,2" (empty part) yields "0".
            foreach (string part in value.Split(','))
            {
                decimal number;
                if (!decimal.TryParse(part.Trim(), System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.CultureInfo.InvariantCulture, out number))
                    return "0";
            }
            return value;
        }

        /// <summary>
        /// 转义拼入SQL字符串常量的文本
        /// </summary>
        private static string SqlText(string value)
        {
            // null stays null.
            if (value == null)
                return null;
            // Doubles backslashes and single quotes so the text stays inside a quoted SQL literal;
            // for example, a'b\c becomes a''b\\c.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }


    }
}
