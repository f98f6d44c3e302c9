/*
 * A plain holder with get/set properties over private fields. Both fields stay null until
 * assigned, so list can be null even when state has a value.
 */
using System.Collections.Generic;

namespace Web3._0.PreventMaliciousclicks
{
    /// <summary>
    /// 防恶意点击服务返回的点击明细（JSON）：state 为 "0" 时 list 有数据
    /// </summary>
    public class PmcDataList
    {
        private string _state;

        private List<PmcDataInfo> _list;

        public string state
        {
            get { return _state; }
            set { _state = value; }
        }

        public List<PmcDataInfo> list
        {
            get { return _list; }
            set { _list = value; }
        }
    }
}
