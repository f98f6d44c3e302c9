/*
 * Holds one t_account row as GetMyAccountList maps it: each public property reads and writes its
 * own private field, with no validation or conversion. The state fields are strings, and
 * GetMyAccountList stores "0" or "" in them for NULL columns rather than null.
 */
using System;
namespace DB.Common
{
	/// <summary>
	/// 账户列表
	/// </summary>
	public class JJB201005Account
	{
		private int laccountid;
		private string lusername;
		private int lsearchid;
		private string lregion;
		/// <summary>
		/// Set to the current time when the starttime column is empty or NULL.
		/// </summary>
		private System.DateTime lsdate;
		private string lurl;
        /// <summary>
        /// Filled by int.Parse of the pause column.
        /// </summary>
        private int lPause;
        /// <summary>
        /// Holds the m1 column, which UpdateUrl writes from its jturl argument.
        /// </summary>
        private string lgroupurl;
        /// <summary>
        /// Empty string, not null, when the column is NULL; getZiZhangHu reads the same column and
        /// falls back to username when it is empty.
        /// </summary>
        private string lparam2;
        /// <summary>
        /// "0" when the column is NULL, as with _bindstate.
        /// </summary>
        private string _accountstate;//账户状态
        /// <summary>
        /// Kept as the column's text, or "" when NULL.
        /// </summary>
        private string _endtime;//账户竞价结束时间
        private string _bindstate;//商桥绑定状态
        private string _qiao_username;//绑定的商桥账户的唯一标识

        public int accountid
        {
            get { return laccountid; }
            set { laccountid = value; }
        }
        public string username
        {
            get { return lusername; }
            set { lusername = value; }
        }
        public int searchid
        {
            get { return lsearchid; }
            set { lsearchid = value; }
        }
        public string region
        {
            get { return lregion; }
            set { lregion = value; }
        }
        public DateTime sdate
        {
            get { return lsdate; }
            set { lsdate = value; }

        }
        public string url
        {
            get { return lurl; }
            set { lurl = value; }
        }
        //1 暂停，0 非暂停
        public int Pause
        {
            get { return lPause; }
            set { lPause = value; }
        }
        /// <summary>
        /// 组url
        /// </summary>
        public string groupurl 
        {
            get { return lgroupurl; }
            set { lgroupurl = value; }
        }

        /// <summary>
        /// 子账户
        /// </summary>
        public string param2 
        {
            get { return lparam2; }
            set { lparam2 = value; }
        }

        /// <summary>
        /// 账户状态
        /// </summary>
        public string accountstate
        {
            get { return _accountstate; }
            set { _accountstate = value; }
        }
        /// <summary>
        /// 账户结束时间
        /// </summary>
        public string endtime 
        {
            get { return _endtime; }
            set { _endtime = value; }
        }
        /// <summary>
        /// 绑定的商桥状态
        /// </summary>
        public string bindstate 
        {
            get { return _bindstate; }
            set { _bindstate = value; }
        }
        /// <summary>
        /// 绑定的商桥账户标识
        /// </summary>
        public string qiao_username 
        {
            get { return _qiao_username; }
            set { _qiao_username = value; }
        }
    }
}
