/*
 * Carries one account's settings for a search-engine job: engine id, account id, token, a date
 * range, a display rate and the needgaparam integer. The constructor fills only the first three;
 * the dates, rate and needgaparam keep their defaults until set. Every property simply reads or
 * writes its backing field with no checks.
 */
using System;


namespace DB.Lib
{
    /// <summary>
    /// SEMEffAccountObj 的摘要描述
    /// </summary>
    public class SEMEffAccountObj
    {
        private int searchEngineid_Value;
        private int accountid_Value;
        private TokenStruct token_Value;
        private DateTime startdate_Value;
        private DateTime enddate_Value;
        private double displayRate_Value;
        private int needgaparam_Value;

        public int searchEngineid
        {
            get { return searchEngineid_Value; }
            set { searchEngineid_Value = value; }
        }
        public int accountid
        {
            get { return accountid_Value; }
            set { accountid_Value = value; }
        }
        public TokenStruct token
        {
            get { return token_Value; }
            set { token_Value = value; }
        }
        public DateTime startdate
        {
            get { return startdate_Value; }
            set { startdate_Value = value; }
        }
        public DateTime enddate
        {
            get { return enddate_Value; }
            set { enddate_Value = value; }
        }
        public double displayRate
        {
            get { return displayRate_Value; }
            set { displayRate_Value = value; }
        }
        public int needgaparam
        {
            get { return needgaparam_Value; }
            set { needgaparam_Value = value; }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public SEMEffAccountObj(int iSearchEngineid, int iAccountid, TokenStruct mytoken)
        {
            // startdate and enddate stay DateTime.MinValue, and displayRate and needgaparam stay
            // 0, unless the caller sets them afterwards.
            searchEngineid = iSearchEngineid;
            accountid = iAccountid;
            token = mytoken;
        }
    }
}
