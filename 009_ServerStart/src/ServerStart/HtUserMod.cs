/*
 * Holds the logged-in user's details as plain string properties, each a get/set over a private
 * field with no validation. A fresh instance has type "1", a MenuPriv of a single comma, and empty
 * strings everywhere else. UserCatch stores one instance as the current user.
 */
namespace ServerStart
{
    /// <summary>
    /// 机器人式呼叫系统
    /// </summary>
    public class HtUserMod
    {  
        /// <summary>
        /// 默认1，机器人式
        /// </summary>
        private string _alrenoType = "1";

        /// <summary>
        /// Any string, including null, is accepted. Only the default "1" is given meaning by the
        /// field's own comment.
        /// </summary>
        public string AlrenoType
        {
            get { return _alrenoType; }
            set { _alrenoType = value; }
        }

        private string _toKen = string.Empty;

        public string ToKen
        {
            get { return _toKen; }
            set { _toKen = value; }
        }

       private string _username = string.Empty;
       /// <summary>
       /// 登陆的用户名
       /// </summary>
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        private string _userid = string.Empty;
        /// <summary>
        /// 登陆的用户ID
        /// </summary>
        public string Userid
        {
            get { return _userid; }
            set { _userid = value; }
        }

        /// <summary>
        /// Starts as "," rather than an empty string, so a new instance never reports an empty
        /// MenuPriv.
        /// </summary>
        private string _menuPriv = ",";
        /// <summary>
        /// 登陆权限
        /// </summary>
        public string MenuPriv
        {
            get { return _menuPriv; }
            set { _menuPriv = value; }
        }

        private string _str = "";
        /// <summary>
        /// tm_applicationdomain中的connect_str
        /// </summary>
        public string Str
        {
            get { return _str; }
            set { _str = value; }
        }
        private string _bigUserid = string.Empty;
        /// <summary>
        /// 大ID
        /// </summary>
        public string BigUserid
        {
            get { return _bigUserid; }
            set { _bigUserid = value; }
        }
    }
}
