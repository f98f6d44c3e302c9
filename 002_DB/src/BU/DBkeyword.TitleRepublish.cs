/*
 * Keeps per-account title rows in t_al_pdinfo, with up to three resend times each (parttime1,
 * parttime2, parttime3) and a type flag, and reads or updates the account's t_al_config row and
 * the t_al_class/t_al_group grouping tables. Every method builds its SQL by string concatenation
 * and runs it through DB.Common.GetDataMySQL: GetDataSet for reads and ExecNoQ for writes, where a
 * result above zero counts as success. SetGdcf first reads the remaining quota of each resend
 * slot, then splits the selected rows across the three slots. It rejects the request if any slot
 * would go over its quota; otherwise it builds one update per row and runs the whole batch in one
 * call. The selection methods share one switch: either a comma-separated realid list goes into an
 * in(...) clause, or the condition text qt is appended directly after the accountid filter. qt
 * must therefore be SQL that can continue a where clause.
 */
using System;
using System.Linq;
using System.Data;
namespace DB.BU
{
    /// <summary>
    /// 定时播功能数据库操作
    /// </summary>
   public static partial class DBkeyword
    {
        /// <summary>
        /// 设置固定重发  
        /// </summary>
        /// <param name="starttime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="isquanxuan">是否全选 1全选</param>
        /// <param name="titleid">标题id（如果全选，titleid为空）</param>
        /// <param name="qt">查询条件（如果是筛选全选，写查询条件）</param>
        /// <returns></returns>
        public static string SetGdcf(string starttime,string endTime,string isquanxuan,string titleid,string count,string accountid,string intervalType ,string interval,string qt)
        {
            // Nulls all three resend times for the selected rows. It is only put in front of the
            // batch in the count "2" branches, whose updates set a single column each and rely on
            // the other columns having been cleared.
            string clearCf = "";  //清除重发时间sql语句

            // Holds the rows to schedule; their number and their order in Tables[0] decide which
            // row lands in which slot.
            DataSet da = new DataSet(); //需要修改的数据集

            // Each of the three queries yields 400 minus the number of type=2 rows outside the
            // current selection that already hold that slot's time. Selected rows are excluded
            // because they are about to be rescheduled, so their old times must not use up quota.
            string CF1SJJS = "";  //第一次发送时间剩余可分配的额度
            string CF2SJJS = "";   //第二次发送时间剩余可分配的额度
            string CF3SJJS = "";   //第三次发送时间剩余可分配的额度
          
            // Only "1" selects by qt; any other value uses the titleid list.
            if (isquanxuan=="1")  //全选
            {
                // In the select-all case, the rows cleared and the rows loaded are exactly those
                // that match qt for this account.
                clearCf = "update t_al_pdinfo set parttime1=null,parttime2=null,parttime3=null where   accountid=" + accountid + " " + qt + ";";
               da =  DB.Common.GetDataMySQL.GetDataSet("select * from t_al_pdinfo where accountid="+accountid +" "+qt);

               // The subquery repeats the same qt filter, so the rows being rescheduled are left
               // out of the used-quota count.
               CF1SJJS = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + accountid + "  and parttime1 is not null and realid not in (select realid from t_al_pdinfo where accountid=" + accountid + " " + qt + ");";

               CF2SJJS = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + accountid + "  and parttime2 is not null and realid not in (select realid from t_al_pdinfo where accountid=" + accountid + " " + qt + ") ;";

               CF3SJJS = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + accountid + "  and parttime3 is not null and realid not in (select realid from t_al_pdinfo where accountid=" + accountid + " " + qt + ");";
            }
            else   //非全选
            {
                // titleid is pasted inside in(...), so it must be a comma-separated list of realid
                // values; an empty string produces "in ()".
                clearCf = "update t_al_pdinfo set parttime1=null,parttime2=null,parttime3=null where   accountid=" + accountid + " and realid in (" + titleid + ");";
                da = DB.Common.GetDataMySQL.GetDataSet("select * from t_al_pdinfo where accountid=" + accountid + " and realid in (" + titleid + ") ");
                
               CF1SJJS = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + accountid + " and realid not in(" + titleid + ") and parttime1 is not null ;";

               CF2SJJS = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + accountid + " and realid not in(" + titleid + ") and parttime2 is not null ;";
  
               CF3SJJS = "select (400-count(0)) from t_al_pdinfo where type=2 and accountid=" + accountid + " and realid not in(" + titleid + ") and parttime3 is not null ;";

            }

            // All three quota queries are sent in one call, and the code reads one result table
            // per statement in this order: slot 1, slot 2, slot 3.
            DataSet jsDataSet = DB.Common.GetDataMySQL.GetDataSet(CF1SJJS + CF2SJJS + CF3SJJS);  //获得分配额度
           
            int CF1SJSY = 0;
            int CF2SJSY = 0;
            int CF3SJSY = 0;

            // A slot that already holds more than 400 times gives a negative remaining quota, so
            // any positive demand on it fails the check below.
            CF1SJSY =int.Parse(jsDataSet.Tables[0].Rows[0][0].ToString());
            CF2SJSY = int.Parse(jsDataSet.Tables[1].Rows[0][0].ToString());
            CF3SJSY = int.Parse(jsDataSet.Tables[2].Rows[0][0].ToString());

            // Only "1", "2" and "3" build update statements further down. Another number still
            // passes the quota check, but sql then stays empty.
            int qcs = int.Parse(count);  //重发次数

            int cf1 = 0;
            int cf2 = 0;
            int cf3 = 0;

            // qjnum is the total number of slot times needed, rows × resends. It is split into
            // three near-equal parts, and any remainder goes to the slots with the most quota
            // left. For example, 7 rows × 1 = 7 gives 7 / 3 = 2 with remainder 1.
            int qjnum = da.Tables[0].Rows.Count*qcs;
            // Remainder 1: the slot with the most remaining quota gets one extra, and ties favour
            // slot 1, then slot 2. With 7 needed and quotas 50/80/30, the result is cf1=2, cf2=3,
            // cf3=2.
            if (qjnum % 3 == 1)
            {
                if (CF1SJSY >= CF2SJSY && CF1SJSY >= CF3SJSY)
                {
                    cf1 = (qjnum / 3) + 1;
                    cf2 = (qjnum / 3);
                    cf3 = cf2;
                }
                else if (CF2SJSY >= CF1SJSY && CF2SJSY >= CF3SJSY)
                {
                    cf2 = (qjnum / 3) + 1;
                    cf1 = (qjnum / 3);
                    cf3 = cf1;
                }
                else
                {
                    cf1 = (qjnum / 3);
                    cf2 = cf1;
                    cf3 = (qjnum / 3) + 1;
                }

                // With resend counts of 1 to 3, one row and remainder 1 means a single resend, so
                // the whole demand of 1 goes to the slot with the most quota.
                if (da.Tables[0].Rows.Count == 1)
                {
                    if (CF1SJSY >= CF2SJSY && CF1SJSY >= CF3SJSY)
                    {
                        cf1 = 1;
                        cf2 = 0;
                        cf3 = 0;
                    }
                    else if (CF2SJSY >= CF1SJSY && CF2SJSY >= CF3SJSY)
                    {
                        cf1 = 0;
                        cf2 = 1;
                        cf3 = 0;
                    }
                    else
                    {
                        cf1 = 0;
                        cf2 = 0;
                        cf3 = 1;
                    }
                }
                // Two rows with remainder 1 means two resends each (qjnum=4): the top slot gets 2
                // and the other two keep 1 each, for example 2/1/1.
                if (da.Tables[0].Rows.Count == 2)
                {
                    if (CF1SJSY >= CF2SJSY && CF1SJSY >= CF3SJSY)
                    {
                        cf1 = 2;
                        if (CF2SJSY > CF3SJSY) { cf2 = 1; cf3 = 1; }
                    }
                    else if (CF2SJSY >= CF1SJSY && CF2SJSY >= CF3SJSY)
                    {
                        cf2 = 2;
                        if (CF1SJSY > CF3SJSY) { cf1 = 1; cf3 = 1; }
                    }
                    else
                    {
                        cf3 = 2;
                        if (CF1SJSY > CF3SJSY) { cf1 = 1; cf2 = 1; }
                    }
                }
            }
            else if (qjnum % 3 == 2)
            {
                if (CF1SJSY >= CF2SJSY && CF1SJSY >= CF3SJSY)
                {
                    cf1 = (qjnum / 3) + 1;
                    if (CF2SJSY >= CF3SJSY)
                    {
                        cf2 = (qjnum / 3)+1;
                        cf3 = (qjnum / 3);
                    }
                    else
                    {
                        cf3 = (qjnum / 3) + 1;
                        cf2 = (qjnum / 3);
                    }
                }
                else if (CF2SJSY >= CF1SJSY && CF2SJSY >= CF3SJSY)
                {
                    cf2 = (qjnum / 3) + 1;
                    if (CF1SJSY >= CF3SJSY)
                    {
                        cf1 = (qjnum / 3) + 1;
                        cf3 = (qjnum / 3);
                    }
                    else
                    {
                        cf3 = (qjnum / 3) + 1;
                        cf1 = (qjnum / 3);
                    }
                }
                else
                {
                    cf3 = (qjnum / 3) + 1;
                    if (CF1SJSY >= CF2SJSY)
                    {
                        cf1 = (qjnum / 3) + 1;
                        cf2 = (qjnum / 3);
                    }
                    else
                    {
                        cf2 = (qjnum / 3) + 1;
                        cf1 = (qjnum / 3);
                    }
                }

                // One row with remainder 2 means two resends (qjnum=2). The top slot gets 1, and
                // the next-largest slot gets the other 1 as set above or here, so the row uses two
                // different slots.
                if (da.Tables[0].Rows.Count == 1)
                {
                    if (CF1SJSY >= CF2SJSY && CF1SJSY >= CF3SJSY)
                    {
                        cf1 = 1;
                        if (CF2SJSY > CF3SJSY)
                        {
                            cf2 = 1;
                            cf3 = 0;
                        }
                    }
                    else if (CF2SJSY >= CF1SJSY && CF2SJSY >= CF3SJSY)
                    {
                        cf2 = 1;
                        if (CF1SJSY > CF3SJSY)
                        {
                            cf1 = 1;
                            cf3 = 0;
                        }
                    }
                    else
                    {
                        cf3 =1;
                        if (CF1SJSY > CF3SJSY)
                        {
                            cf1 = 1;
                            cf2 = 0;
                        }
                    }
                }
                // Two rows with remainder 2 means one resend each (qjnum=2): the top two slots get
                // 1 each and the third gets 0, with ties between the lower two going to the
                // lower-numbered slot.
                if (da.Tables[0].Rows.Count == 2)
                {
                    if (CF1SJSY >= CF2SJSY && CF1SJSY >= CF3SJSY)
                    {
                        cf1 = 1;
                        if (CF2SJSY >= CF3SJSY)
                        {
                            cf2 = 1;
                            cf3 = 0;
                        }
                        else
                        {
                            cf3 = 1;
                            cf2 = 0;
                        }
                    }
                    else if (CF2SJSY >= CF1SJSY && CF2SJSY >= CF3SJSY)
                    {
                        cf2 = 1;
                        if (CF1SJSY >= CF3SJSY)
                        {
                            cf1 = 1;
                            cf3 = 0;
                        }
                        else
                        {
                            cf3 = 1;
                            cf1 = 0;
                        }
                    }
                    else
                    {
                        cf3 = 1;
                        if (CF1SJSY >= CF2SJSY)
                        {
                            cf1 = 1;
                            cf2 = 0;
                        }
                        else
                        {
                            cf2 = 1;
                            cf1 = 0;
                        }
                    }
                }
            }
            else
            {
                // Divisible by three: equal shares, for example 2 rows × 3 = 6 gives 2/2/2.
                cf1 = qjnum / 3;
                cf2= cf1;
                cf3 = cf1;
            }

            // The check runs before anything is written, so a rejected request leaves every row
            // unchanged and returns the quota message.
            if (cf1 > CF1SJSY || cf2 > CF2SJSY || cf3 > CF3SJSY)  //所需额度大于可用额度
            {
                return "设置的固定重发次数超额，请重新设置";
            }


            DataSet sys = DB.Common.GetDataMySQL.GetDataSet("select * from t_al_config where accountid=" + accountid);

            // DateTime.Parse throws FormatException on text it cannot read, and that aborts the
            // method before any write.
            DateTime startdetime = DateTime.Parse(starttime);
            DateTime endtime = DateTime.Parse(endTime);

            TimeSpan timeresult = endtime - startdetime;

            // The window is measured in whole seconds, rounded through the "0" format; an end
            // before the start gives a negative value.
            int time = int.Parse(timeresult.TotalSeconds.ToString("0"));

            // The auto step splits the window into 400 parts, matching the per-slot quota: 3600 s
            // gives a 9 s step. A window shorter than 400 s gives 0, which puts every
            // auto-scheduled time at the start.
            int intervaltime = time / 400;

            // intervaltime2 is the number of steps that fit the window: 3600 / 9 = 400. When the
            // step is 0, the divisor falls back to 1 and the step count equals the window in
            // seconds.
            int intervaltime2 = time / (intervaltime == 0 ? 1 : intervaltime);   // 时间总数 / 标题总数= 间隔时间

            // This nested conditional groups right to left and gives the rows per step, which is
            // the ceiling of rows / steps and at least 1. With 1000 rows and 400 steps, 1000 / 400
            // = 2 with remainder 200, so the result is 3. It is also 1 when there are no steps or
            // fewer rows than steps.
            int intervaltitlecount = intervaltime2 == 0 ? 1 : da.Tables[0].Rows.Count / intervaltime2 == 0 ? 1 : da.Tables[0].Rows.Count % intervaltime2 == 0 ? da.Tables[0].Rows.Count / intervaltime2 : da.Tables[0].Rows.Count / intervaltime2 + 1;
           //每个间隔时间的个数 如果总数/ 底部滑块时间=0 那么默认为1  标题数量 / 每个间隔的时间 =0 说明时间就是1份 因为一份肯定够个标题发   否则余数为0 那么标题数/间隔时间总数 否则在这个基础上 +1

            int intervalforupdate = 0;    //执行间隔总数
            // All updates are appended here and run together in one ExecNoQ call at the end.
            string sql = "";              //批量执行语句

            // "1" spaces the times by the caller's interval in seconds; any other value uses the
            // auto step computed above.
            if (intervalType == "1")     //点击间隔时间
            {
                // interval must be a positive integer string here: "0" throws
                // DivideByZeroException. A 3600 s window with interval "60" gives 60 steps.
                intervaltime2 = time / int.Parse(interval);

                // The rows-per-step value is recomputed for the caller's step count, for example
                // 200 rows over 60 steps gives 4.
                intervaltitlecount = intervaltime2 == 0 ? 1 : da.Tables[0].Rows.Count / intervaltime2 == 0 ? 1 : da.Tables[0].Rows.Count % intervaltime2 == 0 ? da.Tables[0].Rows.Count / intervaltime2 : da.Tables[0].Rows.Count / intervaltime2 + 1;

               // Three resends: every row gets the same time in all three slots, so each slot is
               // used once per row, matching the equal split computed above.
               if (count == "3")  //重发3次
                { 
                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        // The step index rises by one each time i reaches the next multiple of the
                        // rows-per-step value, and it is capped at the step count so that overflow
                        // rows stay on the last step. With 2 rows per step, rows 0 and 1 use step
                        // 0, and rows 2 and 3 use step 1.
                        if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                        {
                            if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间 +1 = 默认间隔数量 只有在默认间隔数量不用的情况下
                            {
                                intervalforupdate++;
                            }
                        }

                        // Each time is start + interval × step: with a 60 s interval, step 3 is
                        // the start plus 180 s.
                        sql = sql + "update t_al_pdinfo set  type=2,parttime1='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime2='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime3='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and "+
                  " realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                    }
                }

                else if (count == "1")  //重发1次         
                {
                    // One resend: rows are taken in da order, and the first cf1 rows get only
                    // parttime1, the next cf2 rows only parttime2, and the rest only parttime3.
                    // The other two columns are nulled in the same statement.
                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i < cf1) 
                        {
                            if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }
                            sql = sql + "update t_al_pdinfo set    type=2,parttime1='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime2=null,parttime3=null where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                        else if (i >= cf1 && i < cf1 + cf2)
                        {
                            // The step index goes back to 0 at the first row of each slot block,
                            // so every slot's times start again at the window start.
                            if (i == cf1)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            // The row position is measured from the start of the slot-2 block, so
                            // grouping per step works the same in every block.
                            if (i - cf1 >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            } 

                            sql = sql + "update t_al_pdinfo set    type=2,parttime1=null,parttime2='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime3=null where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                        else
                        {
                            if (i == cf1 + cf2)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            // The offset cf1 + cf2 makes the first slot-3 row position 0.
                            if (i - cf1 - cf2 >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }
                            sql = sql + "update t_al_pdinfo set    type=2,parttime1=null,parttime2=null,parttime3='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                    }
                }

                else if (count == "2")  //重发2次
                {
                    // Two resends: the clear statement comes first, and then two passes each give
                    // every row one more slot. For example, 5 rows with cf1=4 and cf2=cf3=3: pass
                    // one gives rows 0–3 parttime1 and row 4 parttime2 (j=1).
                    sql = sql + clearCf;
                    // j counts the rows that got parttime2 in the first pass, so the second pass
                    // knows how much slot-2 quota is left.
                    int j = 0;   //记录重发1次的计数器

                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i < cf1)
                        {
                            if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间 + 1 = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            // Only parttime1 is set, so the time that the second pass writes to
                            // another column of the same row is not overwritten.
                            sql = sql + "update t_al_pdinfo set   type=2,parttime1='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                        else 
                        {
                            if (i == cf1)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            if (i - cf1 >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间 + 1 = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set    type=2,parttime2='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "'  where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                            
                            j++;
                        }
                    }

                    // The second pass schedules its slots from the window start again.
                    intervalforupdate = 0;
                    // t is the slot-2 capacity left after the first pass. In the example, 3 − 1 =
                    // 2: rows 0 and 1 also get parttime2, and rows 2–4 get parttime3, so the
                    // totals are 4/3/3 and each row holds two different slots.
                    int t = cf2 - j;   //剩下额度发送第3次
                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i < t)
                        {
                            if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set   type=2,parttime2='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "'  where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                        else 
                        {
                            // The step index restarts where the slot-3 rows begin, so their times
                            // also start at the window start.
                            if (i == t)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            // The position is measured from t, so grouping per step restarts for
                            // the slot-3 rows.
                            if (i - t >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间 + 1 = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }
                            sql = sql + "update t_al_pdinfo set   type=2,parttime3='" + DateTime.Parse(starttime).AddSeconds(double.Parse(interval) * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "'  where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                    }
                }
            }
            else   //点击自动计算间隔时间
            {

                // Automatic spacing: the same three count branches as above, but the time is start
                // + intervaltime × step and uses the step count and rows per step from the auto
                // calculation. Because count holds one value, at most one of the three separate
                // ifs runs.
                if (count == "3")  //重发3次
                {
                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                        {
                            if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间 = 默认间隔数量 只有在默认间隔数量不用的情况下
                            {
                                intervalforupdate++;
                            }
                        }

                        // With a 9 s auto step, step 400 lands at 3600 s, so the last times reach
                        // the end of the window.
                        sql = sql + "update t_al_pdinfo set   type=2,parttime1='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime2='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime3='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and "+
                  " realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                    }
                }

                // Same block split as the manual one-resend branch: cf1 rows go to slot 1, cf2
                // rows to slot 2 and the rest to slot 3, with the step index restarting in each
                // block.
                if (count == "1")  //重发1次         
                {
                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i < cf1)
                        {
                            if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }
                            sql = sql + "update t_al_pdinfo set    type=2,parttime1='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime2=null,parttime3=null where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";

                        }
                        else if (i >= cf1 && i < cf1 + cf2)
                        {
                            if (i == cf1)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            if (i - cf1 >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set    type=2,parttime1=null,parttime2='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "',parttime3=null where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                        else
                        {
                            if (i == cf1 + cf2)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            if (i - cf1 - cf2 >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set   type=2,parttime1=null,parttime2=null,parttime3='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                    }
                }

                // Same two-pass scheme as the manual two-resend branch, starting with the clear
                // statement so that each row ends up with exactly two of the three columns set.
                if (count == "2")  //重发2次
                {
                    sql = sql + clearCf;  //清除重发时间sql语句
                    int j = 0; //统计重发1次的计数器

                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i < cf1)
                        {
                            if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo  set    type=2,parttime1='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "'  where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";

                        }
                        else 
                        {
                            if (i == cf1)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            if (i - cf1 >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set   type=2,parttime2='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "'  where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";

                            j++;
                        }
                    }

                    intervalforupdate = 0;// 从0开始累加
                    // As in the manual branch, t is the slot-2 capacity left once the first pass
                    // has placed its rows in parttime2.
                    int t = cf2 - j;   //剩下额度发送第3次
                    for (int i = 0; i < da.Tables[0].Rows.Count; i++)
                    {
                        if (i < t)
                        {
                            if (i >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set  type=2,parttime2='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                            
                        }
                        else 
                        {
                            if (i == t)
                            {
                                intervalforupdate = 0;// 从0开始累加
                            }
                            if (i - t >= (intervaltitlecount*(intervalforupdate+1)))  // i  大于等于 每个间隔时间的个数
                            {
                                if (intervalforupdate < intervaltime2) //intervaltime2 点击间隔时间 /间隔时间  = 默认间隔数量 只有在默认间隔数量不用的情况下
                                {
                                    intervalforupdate++;
                                }
                            }

                            sql = sql + "update t_al_pdinfo set type=2,parttime3='" + DateTime.Parse(starttime).AddSeconds(intervaltime * (intervalforupdate)).ToString("yyyy-MM-dd HH:mm:ss") + "' where accountid=" + accountid + " and  realid=" + da.Tables[0].Rows[i]["realid"] + ";";
                        }
                    }
                }
            }

            // The whole batch goes out in one call; a positive ExecNoQ result returns the success
            // text, and anything else returns the error text.
            if (DB.Common.GetDataMySQL.ExecNoQ(sql) > 0)
            {
                return "设置成功";
            }
            else
            {
                return "设置过程异常";
            }
        }

        /// <summary>
        /// 获取剩余可用的重发次数
        /// </summary>
        /// <param name="isquanxuan">是否全选 1为全选</param>
        /// <param name="titleid">如果不是全选，标题id</param>
        /// <param name="qt">如果是全选，返回where条件</param>
        /// <returns></returns>
        public static int GetResidualCount(string isquanxuan, string titleid, string qt, string accountid)
        {
            // Counts the resend times already in use across all three slots and returns 3600? No:
            // it returns 1200 (3 × 400) minus that count.
            string typecfb1;
            string typecfb2;
            string typecfb3;

            if (isquanxuan == "1")    //全选
            {
                // With select-all, qt narrows the counted rows; with a list, the listed realids
                // are left out instead.
                typecfb1 = "select * from t_al_pdinfo where type=2 and accountid=" + accountid + "  and parttime1 is not null " + qt + " union all ";
                typecfb2 = "select *from t_al_pdinfo where type=2 and accountid=" + accountid + "  and parttime2 is not null " + qt + " union all ";
                typecfb3 = "select * from t_al_pdinfo where type=2 and accountid=" + accountid + "  and parttime3 is not null " + qt + " ";
            }
            else  //非全选
            {
                typecfb1 = "select * from t_al_pdinfo where type=2 and accountid=" + accountid + " and realid not in(" + titleid + ") and parttime1 is not null  union all ";
                typecfb2 = "select * from t_al_pdinfo where type=2 and accountid=" + accountid + " and realid not in(" + titleid + ") and parttime2 is not null  union all ";
                typecfb3 = "select * from t_al_pdinfo where type=2 and accountid=" + accountid + " and realid not in(" + titleid + ") and parttime3 is not null   ";
            }

            // union all keeps every hit, so a row counts once for each slot it holds. For example,
            // 10 rows holding two slots each give 20 and a result of 1180.
            string sql = "select (1200- count(0)) as sy from ("+typecfb1 + typecfb2 + typecfb3+" ) a";

            return int.Parse(DB.Common.GetDataMySQL.GetDataSet(sql).Tables[0].Rows[0][0].ToString());
        }


        /// <summary>
        /// 获取标题（标题，查询，分类，淘完，已发，缺失，正常，已下架， 分页）
        /// </summary>
        /// <returns>本次数据集</returns>
        public static DataSet GetTitleInfoList(string titleName, string queType, string classType, string statusType, string qscore, string pageindex, string pSize, string guizeType, string accountid, string parTim)
        {
            // sql1 holds the shared filter; both the page query and the count query use it, so the
            // total always matches the filtered list.
            string sql1 = "";
            if (titleName != "")
            {
                // queType "0" gives a contains match; any other value gives an exact title match.
                sql1 += queType == "0" ? " and title like '%" + EscapeSql(titleName) + "%'" : " and title='" + EscapeSql(titleName) + "'";
            }
            if (classType != "0")
            {
                // "0" means no class filter, "-1" keeps rows without any t_al_class entry, and any
                // other value is a comma-separated groupid list.
                if (classType == "-1")
                {
                    sql1 += " and realid not in (select offerid from t_al_class) ";
                }
                else
                {
                    sql1 += " and realid in (select offerid from t_al_class where groupid in(" + classType + ")) ";
                }

            }
            if (statusType != "-1")
            {
                sql1 += " and repubstate=" + statusType;
            }
            if (qscore != "")
            {
                // When the wanted scores include 2, scores 0 and 1 are added as well: "2" becomes
                // "0,1,2".
                if (qscore.Contains("2"))
                {
                    qscore = "0,1," + qscore;
                }
                sql1 += " and qscore in(" + qscore + ")";
            }
            if (guizeType != "-1")
            {
                sql1 += " and type=" + guizeType;
            }
            // Pages count from 1, so the offset is (page − 1) × size: page 3 with size 20 skips 40
            // rows.
            string sql2 = " limit " + pSize + " offset " + (int.Parse(pageindex) - 1) * int.Parse(pSize);
             
            // Each row carries the number of its class memberships and a class path. ifnull turns
            // a missing parent name into a single space, which the case expression maps to an
            // empty prefix; otherwise the prefix is the parent name with '->', combined by || with
            // the group name.
            string sql3 = "select ( select count(0)  from t_al_class a, t_al_group b " +
                         " where a.offerid = alpdinfo.realid and a.groupid = b.groupid )as classcount,    " +
                         " ( select( case  ifnull((select c.groupname from t_al_group c where c.groupid = b.pargroupid), ' ') when ' ' then '' else (select c.groupname from t_al_group c " +
                         " where c.groupid = b.pargroupid) || '->' end) || b.groupname name  from t_al_class a, t_al_group b " +
                         " where a.offerid = alpdinfo.realid and a.groupid = b.groupid ) as class, " +
                         " realid,title,qscore,type,parttime1,parttime2,parttime3,repubstate  from t_al_pdinfo alpdinfo where accountid=" + accountid + " " + sql1 + sql2 + "  ;";

            string sql4 = "select count(0) from t_al_pdinfo where accountid=" + accountid + " " + sql1 + ";";

            // The result has two tables: the page rows first, then the filtered total.
            return DB.Common.GetDataMySQL.GetDataSet(sql3 + sql4);
        }
        /// <summary>
        /// 获取定时播的分类
        /// </summary>
        /// <param name="realid">宝贝id</param>
        /// <returns></returns>
        public static DataSet GetCFBClass(string realid)
        {
            // Uses the same class-path expression as the title list, with one result row per class
            // that this realid belongs to.
            string sql3 = "select( case  ifnull((select c.groupname from t_al_group c where c.groupid = b.pargroupid), ' ') when ' ' then '' else (select c.groupname from t_al_group c " +
                       " where c.groupid = b.pargroupid) || '->' end) || b.groupname name  from t_al_class a, t_al_group b " +
                       " where a.offerid =" + realid + "  and a.groupid = b.groupid ";
            return DB.Common.GetDataMySQL.GetDataSet(sql3);
        }
        /// <summary>
        /// 设置定时播一键重发
        /// </summary>
        /// <param name="count">受影响的标题数量</param>
        /// <returns></returns>
        public static bool setOneKeyCFB(string accountid,out int count)
        {
            // Every row of the account gets type=1, whatever its current times; only type=2 rows
            // count against the resend quotas.
            string sql = "update t_al_pdinfo set type=1 where accountid=" + accountid;

            // count receives what ExecNoQ returns, and the method reports true when that value is
            // positive.
            count = DB.Common.GetDataMySQL.ExecNoQ(sql);
            return count > 0;
        }
        /// <summary>
        /// 查询会员标题的个数
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet QueOneKeyCFB(string accountid)
        {
            string sql = "select count(0) as cont from t_al_pdinfo where accountid=" + accountid + ";";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        /// <summary>
        /// 删除要重发的标题
        /// </summary>
        /// <param name="isquanxuan">是否全选</param>
        /// <param name="titleid">宝贝id</param>
        /// <param name="qt">拼装sql条件</param>
        /// <param name="accountid">淘宝会员id</param>
        /// <returns></returns>
        public static bool DeleteTitleCFB(string isquanxuan, string titleid, string qt, string accountid)
        {
            string sql = "delete from t_al_pdinfo where accountid= " + accountid;
            // Here only "0" selects by the realid list; any other value appends qt, while SetGdcf
            // tests for "1" instead.
            if (isquanxuan == "0")
            {
                sql += " and realid in (" + titleid + ")";
            }
            else
            {
                sql += qt;
            }
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }
        /// <summary>
        /// 修改配置表的发布状态标识为没有标题发布，等待设置标题
        /// </summary>
        /// <param name="accountid">淘宝会员id</param>
        /// <returns></returns>
        public static bool UpdateTalConfigM4(string accountid)
        {
            string sql = "update t_al_config set m4=1 where accountid= " + accountid;
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }
        /// <summary>
        /// 修改配置表为手动模式
        /// </summary>
        /// <param name="accountid">淘宝会员id</param>
        /// <returns></returns>
        public static bool UpdateTalConfigM1(string accountid)
        {
            string sql = "update t_al_config set m1=0 where accountid= " + accountid;
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }
        /// <summary>
        /// 导入要重发的标题
        /// </summary>
        /// <param name="isquanxuan">是否全选</param>
        /// <param name="titleid">宝贝id</param>
        /// <param name="qt">剔除</param>
        /// <param name="accountid">淘宝会员id</param>
        /// <returns></returns>
        public static bool LoadTitleCFB(string isquanxuan, string titleid, string qt, string accountid)
        {
            // Sets type=0 and leaves the three times as they are; QingKongCF sets the same type
            // and also nulls the times.
            string sql = "update t_al_pdinfo set type=0  where accountid= " + accountid;
            if (isquanxuan == "0")
            {
                sql += " and realid in (" + titleid + ") ";
            }
            else
            {
                sql += qt;
            }
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }
        /// <summary>
        /// 循环重发
        /// </summary>
        /// <param name="isquanxuan">是否全选</param>
        /// <param name="titleid">宝贝id</param>
        /// <param name="qt">剔除</param>
        /// <param name="accountid">淘宝会员id</param>
        /// <returns></returns>
        public static bool XunHuanCF(string isquanxuan, string titleid, string qt, string accountid)
        {
            // Moves the selection to type=1 and clears its times. Rows that leave type=2 free
            // their slots for the quota queries in SetGdcf and GetResidualCount.
            string sql = "update t_al_pdinfo set type=1,parttime1=null,parttime2=null,parttime3=null  where accountid= " + accountid;
            if (isquanxuan == "0")
            {
                sql += " and realid in (" + titleid + ") ";
            }
            else
            {
                sql += qt;
            }
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }
        /// <summary>
        /// 清除重发
        /// </summary>
        /// <param name="isquanxuan">是否全选</param>
        /// <param name="titleid">宝贝id</param>
        /// <param name="qt">剔除</param>
        /// <param name="accountid">淘宝会员id</param>
        /// <returns></returns>
        public static bool QingKongCF(string isquanxuan, string titleid, string qt, string accountid)
        {
         
            // Resets the selection to type=0 with no resend times.
            string sql = "update t_al_pdinfo set type=0,parttime1=null,parttime2=null,parttime3=null  where accountid= " + accountid;
            if (isquanxuan == "0")
            {
                sql += " and realid in (" + titleid + ") ";
            }
            else
            {
                sql += qt;
            }
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }


        /// <summary>
        /// 获取系统设置表
        /// </summary>
        /// <param name="id">会员id</param>
        /// <returns></returns>
        public static DataSet getSysCFB(string id)
        {
            // Returns every column of the account's t_al_config row or rows.
            string sql = "select * from t_al_config where accountid=" + id;
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        /// <summary>
        /// 设置系统参数
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="losttype">遗漏设置</param>
        /// <param name="lost">遗漏参数</param>
        /// <param name="staggertype">错峰设置</param>
        /// <param name="stagger">发布</param>
        /// <param name="delaytype">延迟时间</param>
        /// <param name="bootstartuptype">开机启动</param>
        /// <param name="softstartuptype">程序启动</param>
        /// <param name="accountID">会员ID</param>
        /// <returns></returns>
        public static bool setSysCFB(string startTime, string endTime, string losttype, string lost, string staggertype, string stagger, string delaytype, string bootstartuptype, string softstartuptype, string accountID)
        {
            // Both dates are parsed and rewritten in one fixed format, and DateTime.Parse throws
            // on text it cannot read. The numeric parameters are inserted without quotes, and lost
            // is left out when empty, so that column keeps its stored value.
            string sql = "update t_al_config set startTime='" + DateTime.Parse(startTime).ToString("yyyy-MM-dd HH:mm:ss") + "',endtime='" + DateTime.Parse( endTime).ToString("yyyy-MM-dd HH:mm:ss") + "',losttype=" + losttype + (lost!=string.Empty?",lost="+lost:"").ToString() + ",staggertype=" + staggertype + ",stagger=" + stagger + ",delaytype=" + delaytype + ",bootstartuptype=" + bootstartuptype + ",softstartuptype=" + softstartuptype + " where accountid=" + accountID;
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }

        public static bool setKewWord(string accountID, string keyword)
        {

            // The keyword goes through EscapeSql before it is placed between quotes in column m5
            // for the account.
            string sql = "update t_al_config  set m5='" + EscapeSql(keyword) + "' where accountid=" + accountID;
            return DB.Common.GetDataMySQL.ExecNoQ(sql) > 0;
        }

        public static DataSet GetTitleCount(string id, string keyword)
        {
            // Counts the account's rows whose title contains the keyword, in column counts.
            string sql = "select count(0) as counts from t_al_pdinfo where title like'%" + EscapeSql(keyword) + "%' and accountid=" + id;
           return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
        public static bool setSysTime()
        {
            // There is no where clause, so every t_al_config row gets the current local time.
            return DB.Common.GetDataMySQL.ExecNoQ("update t_al_config set lastchecktime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "';") > 0;
        }

        public static bool setSysPause(string id, string puase)
        {
            // puase is inserted unquoted, so it must be a value the pause column accepts as a
            // literal.
            return DB.Common.GetDataMySQL.ExecNoQ("update t_al_config set pause=" + puase.ToString() + " where accountid=" + id) >0;
        }
        public static DataSet getCfbGroup(string accountid)
        {
            // The derived table holds each distinct group/parent pair for groups that contain this
            // account's titles. The outer join returns those groups together with their parent
            // groups, and a parent appears once for each matching pair.
            string sql = "select a.* from t_al_group a,(SELECT distinct b.groupid, b.pargroupid  FROM  t_al_class a ,        t_al_group b ,  t_al_pdinfo c    WHERE       a.groupid = b.groupid AND a.offerid = c.realid AND c.accountid =" + accountid + ") b    where a.groupid = b.groupid or a.groupid = b.pargroupid;";
            return DB.Common.GetDataMySQL.GetDataSet(sql);
        }
    }
}
