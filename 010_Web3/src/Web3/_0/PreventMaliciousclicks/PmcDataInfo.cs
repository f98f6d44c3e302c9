/*
 * Holds one click record for the click filter as string properties, each a direct getter and
 * setter over its own backing field. Every value is kept as text with no parsing, validation or
 * defaults, including the click time, the numeric result codes, the counts and the mobile flag.
 * Unset properties read as null, and callers must convert values themselves.
 */
using System;

namespace Web3._0.PreventMaliciousclicks
{
    public class PmcDataInfo
    {
        /// <summary>
        /// 搜索词
        /// </summary>
        private string _keyword;

        /// <summary>
        /// 落地页
        /// </summary>
        private string _pageurl;

        /// <summary>
        /// 访客身份
        /// </summary>
        private string _visitor;

        /// <summary>
        /// 点击时间    DateTime
        /// </summary>
        private string _dt;

        /// <summary>
        /// 判断处理结果
        /// 0:跳过检测、
        /// 1:黑名单、
        /// 2:白名单、
        /// 3:与上次点击间隔时间&lt;60秒、
        /// 4:同来源、
        /// 5:末5分钟50个来源、
        /// 6:1.5-0.2&gt;4；
        /// 7:各来源最低过滤比例&lt;当前级最低过滤比例、
        /// 8:各来源最低比例&gt;=当前级最低过滤比例
        /// 	int		常量枚举1		
        /// 1：疑似恶意点击
        /// 2：正常点击（被算法判断为正常点击的结果）
        /// 3：UA变化（UA变化参与判断的更该类型为恶意点击）
        /// 4：IP归属变化（地区变化参与判断的更该类型为恶意点击）
        /// 5：随机数的生成没有通过
        /// 	int		
        /// </summary>
        private string _doresult;

        /// <summary>
        /// 来源类型
        /// </summary>
        private string _src;

        /// <summary>
        /// 当次点击停留时间
        /// </summary>
        private string _spenttime;

        /// <summary>
        /// 计划点击次数
        /// </summary>
        private string _clickcnt;

        /// <summary>
        /// 安全级别
        /// </summary>
        private string _levels;

        /// <summary>
        /// IP地址
        /// </summary>
        private string _ip;

        /// <summary>
        /// ip类型
        /// </summary>
        private string _iptype;

        /// <summary>
        /// 地区
        /// </summary>
        private string _loc;

        /// <summary>
        /// 客户端类型
        /// true:手机
        /// false:pc
        /// </summary>
        private string _ismobile;



        public string keyword
        {
            get { return this._keyword; }
            set { this._keyword = value; }
        }

        public string pageurl
        {
            get { return this._pageurl; }
            set { this._pageurl = value; }
        }

        public string visitor
        {
            get { return this._visitor; }
            set { this._visitor = value; }
        }

        /// <summary>
        /// The click time travels as a string rather than a DateTime, so its format is whatever the
        /// producer wrote.
        /// </summary>
        public string dt
        {
            get { return this._dt; }
            set { this._dt = value; }
        }

        /// <summary>
        /// The result codes listed on the backing field stay text, so callers compare strings such
        /// as "3" or parse them first.
        /// </summary>
        public string doresult
        {
            get { return this._doresult; }
            set { this._doresult = value; }
        }

        public string src
        {
            get { return this._src; }
            set { this._src = value; }
        }

        /// <summary>
        /// Dwell time and, below, the planned click count are numeric in meaning but accepted as
        /// any string.
        /// </summary>
        public string spenttime
        {
            get { return this._spenttime; }
            set { this._spenttime = value; }
        }

        public string clickcnt
        {
            get { return this._clickcnt; }
            set { this._clickcnt = value; }
        }

        public string levels
        {
            get { return this._levels; }
            set { this._levels = value; }
        }

        public string ip
        {
            get { return this._ip; }
            set { this._ip = value; }
        }

        public string iptype
        {
            get { return this._iptype; }
            set { this._iptype = value; }
        }

        public string loc
        {
            get { return this._loc; }
            set { this._loc = value; }
        }

        /// <summary>
        /// The mobile flag is text, for example "true" for a phone client, and must be compared or
        /// parsed as a string.
        /// </summary>
        public string ismobile
        {
            get { return this._ismobile; }
            set { this._ismobile = value; }
        }
    }
}
