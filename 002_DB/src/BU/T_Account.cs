/*
 * Reads account data through DB.Common.GetDataMySQL: the rows for one id, with single quotes in
 * the id doubled, and a summary of every account.
 */
using System;
using System.Linq;
using System.Data;

namespace DB.BU
{
    public class T_Account
    {
        public static DataSet GetAccountInfo(String id)
        {
            return DB.Common.GetDataMySQL.GetDataSet("select * from t_account where id='" + SqlEscape(id) + "'");
        }

        public static DataSet GetAccountDetailRecode() {
            // The left join keeps accounts that have no t_tf_role rows, and isrole is true when an
            // account has at least one.
            return DB.Common.GetDataMySQL.GetDataSet("select a.username as aname,searchengineid as search,pause==0 as isoff,count(b.id)>0 as isrole  from t_account a left join t_tf_role b on a.ID=b.accountid group by a.id");
        }

        private static string SqlEscape(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
