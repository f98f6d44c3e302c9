/*
 * Holds the data for keyword bidding: per-position price slots, the last cached price per key,
 * per-area keyword state, and two comparers that order CPCItem lists by CPC or by price.
 * PosTimeOut keeps process-wide static dictionaries that any code in the program can read or
 * change, with no locking shown here.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DB.Common;

namespace AutoSetPrice
{
    /// <summary>
    /// 关键字的出价数据结构
    /// </summary>
    public class PosPrice
    {
        /// <summary>
        /// Every instance gets its own 20-slot array with all values at 0f, so slots 0 to 19 never
        /// need a null check; index 20 or above throws IndexOutOfRangeException.
        /// </summary>
        public float[] fPrice = new float[20];
        public PosPrice() { }
    }
    /// <summary>
    /// 某个关键字最后记录的价格。
    /// </summary>
    public class LastPosPrice
    {
        public long lPos;            //缓存该价格的位置。
        public long lTime;          //价格缓存时间
        public long lTimeOut;     //该价格的超时时间，分钟为单位
        public float fPrice;        //该位置的价格
        public long lType;         //某个关键字的出价类型
    }

    /// <summary>
    /// 某个关键字在某个区域的对应的出价、Pos等具体信息。
    /// </summary>
    public class CPCItem
    {
        public string strkeyword;
        public long lCurPos;    //当前Pos
        /// <summary>
        /// lMaxPos and the later lmaxpos are two separate fields because C# is case sensitive; a
        /// write to one does not change the other.
        /// </summary>
        public long lMaxPos;
        public long lTime;     //该关键字的当前时间。
        public double dbMaxPrice;  //该关键字的最大价格
        public double dbMinPrice;//该关键字的最小价格，通常为较低的一个最小价格。
        public double dbOldPrice;    //该关键字的原价格。
        public double dbCurPrice;    //该关键字的现在价格。
        public double dbCurCPC;
        public long lAreaid;         //该关键字的区域ID。
        public long lmaxpos;         //该关键字能出的最大位置。
        public string strPara1;
        public string strPara2;
        public string strPara3;
        public string strstep;
    }

    /// <summary>
    /// 按CPC降序排列
    /// </summary>
    public class ASCCPCPrice : IComparer<CPCItem>
    {
        /// <summary>
        /// The arguments are reversed, so sorting gives descending CPC: items with dbCurCPC 0.8,
        /// 2.5 and 1.2 come out as 2.5, 1.2, 0.8. double.CompareTo ranks NaN below every number, so
        /// NaN items go last. A null item throws NullReferenceException.
        /// </summary>
        public int Compare(CPCItem x, CPCItem y)
        {
            return (y.dbCurCPC.CompareTo(x.dbCurCPC));
        }
    }

    /// <summary>
    /// 按出价升序排列。
    /// </summary>
    public class ASCPrice : IComparer<CPCItem>
    {
        public int Compare(CPCItem x, CPCItem y)
        {
            // Ascending by dbCurPrice, e.g. 3.0, 1.0 and 2.0 sort to 1.0, 2.0, 3.0; NaN prices
            // sort first.
            return (x.dbCurPrice.CompareTo(y.dbCurPrice));
        }
    }

    /// <summary>
    /// 出价程序使用数据
    /// </summary>
    public static class PosTimeOut
    {
        /// <summary>
        /// The capacity of 1,000,000 is allocated once, when the static class is first used.
        /// </summary>
        public static  Dictionary<string, LastPosPrice> dictLast = new Dictionary<string, LastPosPrice>(1000000);
        public static long lDay = 1;
        public static long lflag = 0;
        /// <summary>
        /// Each key maps to a list, so one key can hold many LastPosPrice records, unlike dictLast,
        /// which holds one per key.
        /// </summary>
        public static Dictionary<string, List<LastPosPrice>> dicthistoryLast = new Dictionary<string, List<LastPosPrice>>(1000000);  //添加了每个词的历史记录。用于记录历史
        public static Dictionary<string, long> dictASPos = new Dictionary<string, long>(100000);
    }
}
