/*
 * Keeps one process-wide cache object, created by Start and dropped by Stop. Instance is null
 * before Start and after Stop. The object holds a single current user under the key "user" and a
 * cached DataSet of campaign and group data keyed by account ID. Each write replaces its whole
 * table, so only the most recently written account stays cached.
 */
namespace ServerStart
{
    public class UserCatch
    {
        private static UserCatch _instance;
        private System.Collections.Hashtable _htUser = new System.Collections.Hashtable();
        private System.Collections.Hashtable _campaign = new System.Collections.Hashtable();
        private System.Collections.Hashtable _group = new System.Collections.Hashtable();

        /// <summary>
        /// Guards Start so repeated calls keep the same instance. Stop resets it, so the next Start
        /// builds a fresh, empty instance.
        /// </summary>
        private static bool createdType = false;
        private UserCatch()
        { }

        public static void Start()
        {
            if (createdType) return;
            _instance = new UserCatch();
            createdType = true;
        }

        /// <summary>
        /// Clears the static state from an instance method. A caller that still holds the old
        /// reference keeps a working object that Instance no longer returns.
        /// </summary>
        public void Stop()
        {
            createdType = false;
            _instance = null;
        }

        public static UserCatch Instance
        {
            get
            {
                return _instance;
            }
        }

        public System.Collections.Hashtable HTUser
        {
            get
            {
                return _htUser;
            }
        }

        public bool AddUser(ServerStart.HtUserMod mod)
        {
            if (mod != null)
            {
                // Clearing first keeps Hashtable.Add from throwing on a duplicate "user" key, so
                // the table never holds more than one user.
                ClearUser();
                _htUser.Add("user", mod);
                return true;
            }
            return false;
        }

        public HtUserMod GetUser()
        {
            if (_htUser == null)
            {
                _htUser = new System.Collections.Hashtable();
            }
            // The Hashtable indexer yields null for a missing key, so this returns null until
            // AddUser has run.
            return (HtUserMod)HTUser["user"];
        }

        public void ClearUser()
        {
            if (_htUser == null)
            {
                _htUser = new System.Collections.Hashtable();
            }
            _htUser.Clear();
        }

        /// <summary>
        /// 读取uCatch缓存的活动信息
        /// </summary>
        /// <param name="accountid">子账号ID</param>
        public System.Data.DataSet Campaign(string accountid)
        {
            if (_campaign == null)
            {
                _campaign = new System.Collections.Hashtable();
            }
            // Hashtable's indexer throws ArgumentNullException for a null key, so a null accountid
            // throws instead of returning null.
            if (_campaign[accountid] != null)
            {
                return (System.Data.DataSet)_campaign[accountid];
            }
            return null;
        }

        /// <summary>
        /// 读取uCatch缓存的分组信息
        /// </summary>
        /// <param name="accountid">子账号ID</param>
        public System.Data.DataSet Group(string accountid)
        {
            if (_group == null)
            {
                _group = new System.Collections.Hashtable();
            }
            if (_group[accountid] != null)
            {
                return (System.Data.DataSet)_group[accountid];
            }
            return null;
        }

        /// <summary>
        /// 写入uCatch活动信息
        /// </summary>
        /// <param name="accountid">子账号ID</param>
        public void WriteCampaign(string accountid, System.Data.DataSet ds)
        {
            // A new table is made on every write. For example, WriteCampaign("A", ds1) followed by
            // WriteCampaign("B", ds2) leaves Campaign("A") returning null.
            _campaign = new System.Collections.Hashtable();
            _campaign.Add(accountid, ds);
        }

        /// <summary>
        /// 写入uCatch分组信息
        /// </summary>
        /// <param name="accountid">子账号ID</param>
        public void WriteGroup(string accountid, System.Data.DataSet ds)
        {
            _group = new System.Collections.Hashtable();
            _group.Add(accountid, ds);
        }

        /// <summary>
        /// 重置缓存中活动信息
        /// </summary>
        public void Reset()
        {
            // Drops both DataSet caches but leaves the current user and RoleState untouched.
            _campaign = new System.Collections.Hashtable();
            _group = new System.Collections.Hashtable();
        }

        private string _rolestate = "0";
        /// <summary>
        /// 客服状态
        /// </summary>
        public string RoleState
        {
            get { return _rolestate; }
            set { _rolestate = value; }
        }
    }
}
