/*
 * Groups one account's login name and password, five untyped extra parameters and a separate GA
 * credential set, all plain strings with no logic.
 */
namespace DB.Lib
{
    /// <summary>
    /// 账户的登录参数与GA账户
    /// </summary>
    public class TokenStruct
    {
        public string username;
        public string password;
        public string param1;
        public string param2;
        public string param3;
        public string param4;
        public string param5;
        public string gausername;
        public string gapassword;
        public string gaProperty;
    }
}
