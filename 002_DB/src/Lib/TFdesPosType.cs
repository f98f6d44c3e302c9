namespace DB.Lib
{
    /// <summary>
    /// 排名规则的目标位置类型(t_tf_role.postype):0左侧 3右侧 100跟随 101压制 404目标首页 -1全部。
    /// 同值的成员是各页面的别名;成员名即显示文字,同值成员的先后使Mono的ToString给出跟随/压制
    /// </summary>
    public enum TFdesPosType : int
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = -1,
        /// <summary>
        /// 指定(左侧)
        /// </summary>
        指定 = 0,
        /// <summary>
        /// 右侧
        /// </summary>
        右侧 = 3,
        首位 = 100,
        TFP_LEFT = 100,
        /// <summary>
        /// 跟随(需跟随url)
        /// </summary>
        跟随 = 100,
        XSTY_URL = 100,
        RandomFollow1Place = 100,
        lastN1 = 100,
        点击优先 = 100,
        手机搜索结果页面 = 100,
        末位 = 101,
        TFP_LEFT1 = 101,
        /// <summary>
        /// 压制(需跟随url)
        /// </summary>
        压制 = 101,
        XSTY_URL2 = 101,
        RandomFollow2Place = 101,
        lastN2 = 101,
        点击有价 = 101,
        手机列表页 = 101,
        /// <summary>
        /// 目标首页
        /// </summary>
        目标首页 = 404
    }
}
