/*
 * Carries one ranking rule as plain public fields with no logic. Its settings come in three
 * parallel time-slot sets: rolegoalid, rmodel and url pair with their copies suffixed 2 and 3. The
 * slot-one position is the desPosType enum, while slots two and three keep plain ints. Unset sdate
 * and edate stay at DateTime.MinValue.
 */
using System;

namespace DB.Lib
{
    /// <summary>
    /// 新建的关键词排名规则(写入t_tf_role)
    /// </summary>
    public class TfRule
    {
        public int accountid;
        /// <summary>
        /// An unset objtype stays 0, which is no member of TKObjType, since its values start at 3.
        /// </summary>
        public TKObjType objtype;
        public long objrealid;
        public long planid;
        public long unitid;
        public int state;
        public int creatorID;
        public DateTime sdate;
        public DateTime edate;
        public double maxprice;
        public double minprice;
        public double roleoldprice;
        /// <summary>
        /// 三个时段的规则目标(t_tf_role_goal.id)
        /// </summary>
        public int rolegoalid;
        public int rolegoalid2;
        public int rolegoalid3;
        /// <summary>
        /// 三个时段的排名模式
        /// </summary>
        public int rmodel;
        public int rmodel2;
        public int rmodel3;
        /// <summary>
        /// 时段一的目标位置,时段二、三的位置为leftOfright2/leftOfright3
        /// </summary>
        public TFdesPosType desPosType;
        public int leftOfright2;
        public int leftOfright3;
        /// <summary>
        /// 三个时段的跟随url
        /// </summary>
        public string url;
        public string url2;
        public string url3;
        public int maxpricemode;
        public int execcnt;
        public int machinetype;
        public int setnature;
        public int isforce;
        public int isforce1;
        public int isforce2;
    }
}
