namespace DB
{
    /// <summary>
    /// 登录页脚本注册用的类型键
    /// </summary>
    public class Login
    {
    }
}
