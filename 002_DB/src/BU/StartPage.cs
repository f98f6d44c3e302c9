/*
 * Keeps the start-page flag as a t_p1 row keyed by m1='startpage', with m3 holding the user name,
 * and sets an account's pause column. GetStatue returns 0 when there is no row or m2 is not
 * numeric.
 */
using System.Collections.Generic;
using System.Data;
using DataDB;
using DB.Common;

namespace DB.BU
{
    /// <summary>
    /// 登录后的起始页(账户启动/暂停页):是否显示存在t_p1(m1='startpage',m2=1显示 0不显示)
    /// </summary>
    public class StartPage
    {
        /// <summary>
        /// 登录后是否显示起始页:1 显示,0 不显示(没有设置时为0)
        /// </summary>
        /// <param name="name">用户名,空为本机</param>
        public int GetStatue(string name)
        {
            // ifnull lets a row with NULL m3 match an empty or null name.
            DataSet ds = GetDataMySQL.GetDataSet("select m2 from t_p1 where m1='startpage' and ifnull(m3,'')='" + (name ?? "").Replace("'", "''") + "'");
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return 0;
            int status;
            return int.TryParse(ds.Tables[0].Rows[0][0].ToString(), out status) ? status : 0;
        }

        /// <summary>
        /// 设置登录后是否显示起始页
        /// </summary>
        public void Update(int status)
        {
            List<ParamInfo> param = new List<ParamInfo> { new ParamInfo { myname = "@status", mytype = DbType.String, value = status.ToString() } };
            // Acts as an upsert: it updates the row whose m3 is empty or NULL and inserts one with
            // m3 '' only when the update reports zero rows. It always writes the row for the empty
            // name, never one for a user.
            if (GetDataMySQL.ExecNoQ("update t_p1 set m2=@status where m1='startpage' and ifnull(m3,'')=''", param) == 0)
                GetDataMySQL.ExecNoQ("insert into t_p1(m1,m2,m3) values('startpage',@status,'')", param);
        }

        /// <summary>
        /// 账户的竞价规则启动(0)或暂停(1)
        /// </summary>
        public void UpdateAccount(int accid, int status)
        {
            GetDataMySQL.ExecNoQ("update t_account set pause=@status where id=@id", new List<ParamInfo> {
                new ParamInfo { myname = "@status", mytype = DbType.Int32, value = status },
                new ParamInfo { myname = "@id", mytype = DbType.Int32, value = accid } });
        }
    }
}
