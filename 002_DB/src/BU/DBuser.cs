/*
 * Reads account rows from the t_account and t_customer MySQL tables into SEMAccount or
 * DB.Lib.SEMEffAccountObj objects, and reads or writes a single auto-login row in t_p1. Each
 * method builds its SQL text, runs it through GetDataMySQL and maps the first table of the
 * returned DataSet by column name or by position. GetAccountByid hands the raw email column to
 * GetEmailArrFromStr, and SaveAutoLogin passes its text values through EscapeSql before placing
 * them inside quoted literals. Calls share no state beyond the database itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DB.Common;
namespace DB.BU
{
    public static class DBuser
    {
        /// <summary>
        /// 根据id获取SEMAccount
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static SEMAccount GetAccountByid(int accountid)
        {
            // Joins each account to its customer through customerid and aliases the customer's
            // aname as customername; the integer id is appended straight into the text.
            string sql = "select customerid,searchengineid,username,password,client,displayrate,gausername,gapassword,param1,b.aname as customername,param2, param3, param4, param5,a.starttime,gawebproperty,moneytotal,a.remark,displayname,needgaparam,email,a.region,url,m1 from t_account a,t_customer b where a.customerid=b.id and a.id=" + accountid;

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            // No matching row yields null rather than an empty account.
            if (ds == null || ds.Tables[0].Rows.Count == 0) return null;

            // Only the first returned row is mapped.
            DataRow dr = ds.Tables[0].Rows[0];

            // customerid, searchengineid and needgaparam go through Convert.ToInt32, which throws
            // InvalidCastException on a DBNull value, while string columns read as empty text via
            // ToString. moneycost, moneyleft, updatetime, budget, emailDays and endDate are not
            // set here and keep their field defaults.
            SEMAccount account = new SEMAccount()
            {
                customerName = dr["customername"].ToString(),
                customerid = Convert.ToInt32(dr["customerid"]),
                gapassword = dr["gapassword"].ToString(),
                gausername = dr["gausername"].ToString(),
                id = accountid,
                param1 = dr["param1"].ToString(),
                password = dr["password"].ToString(),
                username = dr["username"].ToString(),
                searchengineid = Convert.ToInt32(dr["searchengineid"]),
                param2 = dr["param2"].ToString(),
                param3 = dr["param3"].ToString(),
                param4 = dr["param4"].ToString(),
                param5 = dr["param5"].ToString(),
                gawebproperty = dr["gawebproperty"].ToString(),
                remark = dr["remark"].ToString(),
                displayname = dr["displayname"].ToString(),
                needgaparam = Convert.ToInt32(dr["needgaparam"]),
                emailList = GetEmailArrFromStr(dr["email"].ToString()),
                region = dr["region"].ToString(),
                url = dr["url"].ToString(),
                jturl = dr["m1"].ToString()

            };
            return account;
        }

        /// <summary>
        /// Turns the stored email column into an array: null or empty gives null, text wrapped as
        /// &lt;a&gt;...&lt;/a&gt; is parsed as XML with each &lt;e&gt; element's inner text
        /// becoming one entry in document order, and any other text becomes a one-element array
        /// holding the whole string. For example
        /// &lt;a&gt;&lt;e&gt;p&lt;/e&gt;&lt;e&gt;q&lt;/e&gt;&lt;/a&gt; gives {"p","q"}.
        /// </summary>
        public static string[] GetEmailArrFromStr(string emailTemp)
        {
            if (string.IsNullOrEmpty(emailTemp))
            {
                return null;
            }
            if (emailTemp.StartsWith("<a>") && emailTemp.EndsWith("</a>"))
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, external DTDs or entities referenced by the text are not
                // fetched.
                doc.XmlResolver = null;
                // Text that starts and ends with the tags but is not well-formed XML makes this
                // assignment throw XmlException.
                doc.InnerXml = emailTemp;
                System.Xml.XmlNodeList nodeList = doc.GetElementsByTagName("e");
                string[] ret = new string[nodeList.Count];
                // nCount walks the array in step with the node list, so the array is filled
                // exactly to its length.
                int nCount = 0;
                foreach (System.Xml.XmlNode node in nodeList)
                {
                    ret[nCount] = node.InnerText;
                    nCount++;
                }


                return ret;

            }
            else
            {
                // Plain text is not split, so a separated list stays one entry.
                return new string[] { emailTemp };
                
            }
        }

        /// <summary>
        /// 根据id获取SEMEffAccountObj
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DB.Lib.SEMEffAccountObj GetAccountEffObjByid(int accountid)
        {
            // The stored displayrate becomes a multiplier in SQL, with null counted as 0: 20 gives
            // (20+100)/100 = 1.2 and null gives 1.
            string sql = "select searchengineid,param1,param2, param3, param4, param5,username,password,gausername,gapassword,gawebproperty,(ifnull(displayrate,0)+100)/100 as displayrate,needgaparam  from t_account where id=" + accountid;

            DataSet ds = DB.Common.GetDataMySQL.GetDataSet(sql);
            if (ds.Tables[0].Rows.Count == 0) return null;
            DataRow dr = ds.Tables[0].Rows[0];
            // Columns are read by position, so these indexes must follow the select list: 0 is
            // searchengineid, 1 to 5 are param1 to param5, 6 to 10 the login and GA fields, 11 the
            // computed rate and 12 needgaparam.
            int searchengineid = Convert.ToInt32(dr[0]);
            // The account id is passed as the token id of SEMEffAccountObj.
            int tokenid = accountid;

            DB.Lib.TokenStruct ts = new DB.Lib.TokenStruct()
            {
                param1 = dr[1].ToString(),
                param2 = dr[2].ToString(),
                param3 = dr[3].ToString(),
                param4 = dr[4].ToString(),
                param5 = dr[5].ToString(),
                username = dr[6].ToString(),
                password = dr[7].ToString(),
                gausername = dr[8].ToString(),
                gapassword = dr[9].ToString(),
                gaProperty = dr[10].ToString()
            };
            // dr[11] cannot be null because of the ifnull in the query; a null needgaparam becomes
            // 0 here instead of throwing.
            return new DB.Lib.SEMEffAccountObj(searchengineid, tokenid, ts) { displayRate = Convert.ToDouble(dr[11]), needgaparam = dr[12] == DBNull.Value ? 0 : Convert.ToInt32(dr[12]) };
        }

        /// <summary>
        /// Lists every account whose searchengineid is 132 as id and name pairs, in the order the
        /// query returns them.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetUserAccountOfCustomer()
        {
            string sql = "Select id,searchengineid,username,param2 From t_account where searchengineid=132";
            DataSet ds= DB.Common.GetDataMySQL.GetDataSet(sql);
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int accid = Convert.ToInt32(dr[0]);
                string tmp = dr[3].ToString();
                // The name is param2 when it has text, otherwise the username; param2 empty and
                // username "abc" gives "abc".
                if (string.IsNullOrEmpty(tmp)) tmp = dr[2].ToString();
                string accname = tmp;
                list.Add(new KeyValuePair<int, string>(accid, accname));
            }
            return list;
        }

        /// <summary>
        /// Stores the auto-login choice in the t_p1 row keyed by m1='keyautologin': m2 holds
        /// username + "[&amp;&amp;&amp;&amp;]" + password (password only when it is saved), m3 the
        /// auto flag and m4 the save flag as an integer. The row is updated when the lookup finds
        /// one, otherwise inserted, and true means at least one row changed.
        /// </summary>
        public static bool SaveAutoLogin(string username,string password,string isAuto,string isSavePwd)
        {
             // Auto-login implies saving the password; ("u","p","1","0") stores "u[&&&&]p" with m3
             // "1" and m4 1.
             if (isAuto == "1") 
                 isSavePwd = "1";
            string signal = username + "[&&&&]" + (isSavePwd == "1" ? password : "");
            string sql = "select * from t_p1 where m1='keyautologin'";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            // This reset runs after signal is built, so it changes only m3 and m4; a null username
            // or password does not match this comparison.
            if (username == string.Empty || password == string.Empty)
            {
                isAuto = "0";
                isSavePwd = "0";
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)//更新
            {
                // int.Parse throws FormatException, or ArgumentNullException on null, when
                // isSavePwd is not an integer string, before any SQL runs.
                sql = string.Format("update t_p1 set m2='{0}',m3='{1}',m4={2} where m1='keyautologin'", EscapeSql(signal), EscapeSql(isAuto), int.Parse(isSavePwd));
                return GetDataMySQL.ExecNoQ(sql) > 0;
            }
            else //插入
            {
                sql = string.Format("insert into t_p1(m1,m2,m3,m4) values('keyautologin','{0}','{1}',{2}) ", EscapeSql(signal), EscapeSql(isAuto), int.Parse(isSavePwd));
                return GetDataMySQL.ExecNoQ(sql) > 0;

            }

        }

        /// <summary>
        /// Doubles backslashes and single quotes so the value can sit inside a single-quoted MySQL
        /// literal, e.g. a'b becomes a''b; null passes through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null) return value;
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Returns the raw DataSet for the row SaveAutoLogin writes, with every column; it holds no
        /// rows until that row exists.
        /// </summary>
        public static DataSet GetAutoLoginInfo()
        {
            string sql = "select * from t_p1 where m1='keyautologin'";
            return GetDataMySQL.GetDataSet(sql);
        }

    }






    /// <summary>
    ///账户
    /// </summary>
    public class SEMAccount
    {
        private int _id;
        private int _customerid;
        private string _customerName;
        private int _searchengineid;

        private string _displayname;
        private string _username;
        private string _password;
        private double _displayrate;
        private string _param1;

        private string _param2;
        private string _param3;
        private string _param4;
        private string _param5;
        private string _gausername;
        private string _gapassword;
        private string _remark;
        private string _gawebproperty;

        private DateTime _starttime;

        private double _moneytotal;
        private double _moneycost;
        private double _moneyleft;
        private DateTime _updatetime;

        private int _needgaparam;

        /// <summary>
        /// Filled from GetEmailArrFromStr by GetAccountByid, so it is null when the account has no
        /// email text.
        /// </summary>
        private string[] _emailList;
        

        private int _emailDays = 0;

        private DateTime _endDate;

        /// <summary>
        /// Stays 0 unless a caller sets it.
        /// </summary>
        private double _budget = 0;
        private string _region;
        private string _url;
        /// <summary>
        /// GetAccountByid fills this from column m1.
        /// </summary>
        private string _jturl;

        public double budget
        {
            get { return _budget; }
            set { _budget = value; }
        }

        public string region
        {
            get { return _region;  }
            set { _region = value; }
        }

        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        public string jturl
        {
            get { return _jturl; }
            set { _jturl = value; }
        }

        #region  创建一个SEMAccount信息的实体

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int customerid
        {
            get { return _customerid; }
            set { _customerid = value; }
        }

        public string customerName
        {
            set { _customerName = value; }
            get { return _customerName; }
        }
        public int searchengineid
        {
            get { return _searchengineid; }
            set { _searchengineid = value; }
        }
        public string displayname
        {
            get { return _displayname; }
            set { _displayname = value; }
        }
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        public double displayrate
        {
            get { return _displayrate; }
            set { _displayrate = value; }
        }
        public string param1
        {
            get { return _param1; }
            set { _param1 = value; }
        }
        public string param2
        {
            get { return _param2; }
            set { _param2 = value; }
        }
        public string param3
        {
            get { return _param3; }
            set { _param3 = value; }
        }
        public string param4
        {
            get { return _param4; }
            set { _param4 = value; }
        }
        public string param5
        {
            get { return _param5; }
            set { _param5 = value; }
        }


        public string gausername
        {
            get { return _gausername; }
            set { _gausername = value; }
        }
        public string gapassword
        {
            get { return _gapassword; }
            set { _gapassword = value; }
        }


        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string gawebproperty
        {
            get { return _gawebproperty; }
            set { _gawebproperty = value; }
        }

        public DateTime starttime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }
        public double moneytotal
        {
            get { return _moneytotal; }
            set { _moneytotal = value; }
        }
        public double moneycost
        {
            get { return _moneycost; }
            set { _moneycost = value; }
        }
        public double moneyleft
        {
            get { return _moneyleft; }
            set { _moneyleft = value; }
        }
        public DateTime updatetime
        {
            get { return _updatetime; }
            set { _updatetime = value; }
        }

        public int needgaparam
        {
            get { return _needgaparam; }
            set { _needgaparam = value; }
        }

        public string[] emailList
        {
            get { return _emailList; }
            set { _emailList = value; }
        }

        public int emailDays
        {
            get { return _emailDays; }
            set { _emailDays = value; }
        }

        public DateTime endDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        #endregion

    }







}
