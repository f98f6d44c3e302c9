/*
 * Pulls one reporting period's web-analytics data into database tables, tagging every row with the
 * period id given to the constructor. The entry point is DownloadGAData, which queues Download on
 * the thread pool. Download first calls Init to choose the account; every report method needs that
 * account. It then refreshes the goal names and runs a fixed sequence of report methods, stopping
 * at the first one that returns false. Each report method asks ReportRequestor for an XML feed and
 * hands it to XML2DB, which writes one row per entry, or to XML2DB_Block, which sums rows into
 * ranges first. A non-empty source name turns on a shorter sequence, a source filter on every
 * request, and extra per-goal follow-up reports.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Threading;

namespace DB.BU.ga
{
    /// <summary>
    /// Fetches reports for one period and stores them. The fields are set once by the constructor,
    /// Init and DownloadGAData, and are then shared by every report method.
    /// </summary>
    public class GAInfo
    {
        /// <summary>
        /// Written as the periodid column in every insert, update and delete, so each download
        /// replaces or extends only its own period's rows.
        /// </summary>
        int m_iPeriod = 0;
        int m_iAccountId = 0;
        /// <summary>
        /// Created in the constructor from the credentials; used for the account list, the goal
        /// list and every report request.
        /// </summary>
        ReportRequestor m_requestor = null;
        /// <summary>
        /// Chooses the account in Init when several are returned; also the key for the goal lookup
        /// in GetGoals.
        /// </summary>
        string m_strWebProperty = "";
        /// <summary>
        /// Empty unless the constructor got a non-empty first optional argument. When set,
        /// GetFilterString adds a source filter to every request and Download takes the shorter
        /// sequence.
        /// </summary>
        string m_strSourceName = "";
        /// <summary>
        /// Null until Init succeeds; each getReport call passes it, so Init must run before any
        /// report method.
        /// </summary>
        AnalyticsAccountInfo m_account = null;

        /// <summary>
        /// Written by DownloadGAData just before the work item is queued, and read by Download on
        /// the pool thread.
        /// </summary>
        DateTime m_dtStart;
        DateTime m_dtEnd;
        /// <summary>
        /// The assumed number of entries per feed page. When a feed's total result count exceeds
        /// it, the paging loops compute how many further pages to request.
        /// </summary>
        int m_iPageSize = 1000;

        /// <summary>
        /// Only the first element of pobs is read; extra elements are ignored. A missing, null or
        /// empty first element leaves the source name empty.
        /// </summary>
        public GAInfo(string user, string pwd, string webproperty, int iPeriod, int iAccount, params string[] pobs)
        {
            m_requestor = new ReportRequestor(user, pwd);
            this.m_strWebProperty = webproperty;
            this.m_iPeriod = iPeriod;
            this.m_iAccountId = iAccount;
            if (pobs.Length > 0 && !string.IsNullOrEmpty(pobs[0]) && pobs[0].Length > 0)
                m_strSourceName = pobs[0];
            else
                m_strSourceName = "";
        }

        /// <summary>
        /// Returns true only when an account was chosen. A single account is taken without checking
        /// its web property. With several accounts, the first one whose WebPropertyID equals the
        /// configured web property is taken. An empty list, no match, or any exception from the
        /// account request gives false.
        /// </summary>
        public bool Init()
        {
            try
            {
                List<AnalyticsAccountInfo> accountList = m_requestor.GetAccounts();
                if (accountList.Count == 0)
                {
                    return false;
                }
                if (accountList.Count == 1)
                {
                    m_account = accountList[0];
                }
                else  //find webproperty
                {
                    foreach (AnalyticsAccountInfo item in accountList)
                    {
                        if (item.WebPropertyID == m_strWebProperty)
                        {
                            m_account = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while listing accounts is reported only as false. Download logs that
                // false with the period id.
                return false;
            }
            // This check catches the case of several accounts with no web property match, since
            // the loop then leaves m_account null.
            if (m_account == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Encodes the text as UTF-8, converts those bytes to code page 936, and decodes them back.
        /// The exception fallbacks make a character that code page cannot represent throw, instead
        /// of being silently replaced.
        /// </summary>
        string GetGBString(string str)
        {
            string gb= "";
            try
            {
                byte[] unicodeBytes = System.Text.Encoding.UTF8.GetBytes(str);
                System.Text.Encoding gbEncode = System.Text.Encoding.GetEncoding(936,
                    new System.Text.EncoderExceptionFallback(),
                    new System.Text.DecoderExceptionFallback());
                byte[] gbBytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, gbEncode,
                      unicodeBytes);
                gb = gbEncode.GetString(gbBytes);
            }
            catch (EncoderFallbackException ex)
            {
                // A value with an unencodable character is stored as this fixed placeholder, so
                // that row still inserts.
                gb = "(非法字符串)";
            }
            return gb;
        }

        /// <summary>
        /// Convenience overload for callers that don't need the feed's total result count.
        /// </summary>
        bool XML2DB(XmlDocument xd, string strTable)
        {
            int iTotal = 0;
            bool bReturn = this.XML2DB(xd, strTable, out iTotal);
            return bReturn;
        }
        /// <summary>
        /// Turns one feed page into insert statements for strTable. The column list comes from the
        /// first entry's dimension count plus the aggregate metric names. Each entry becomes a
        /// values tuple: the period, then its dimension values quoted, then its metric values raw.
        /// Returns false on a null document, a failed batch, or any exception, and then iTotal is
        /// 0.
        /// </summary>
        bool XML2DB(XmlDocument xmldoc, string strTable, out int iTotal)
        {
            try
            {
                iTotal = 0;
                // iTotal is already 0 here, so a null feed reports no results and no paging
                // follows.
                if (xmldoc == null) return false;
                // The total counts every matching result, not just this page's entries; the paging
                // loops use it to work out how many pages exist. If the element is absent,
                // indexing gives null, the next line throws, and the catch returns false.
                XmlNode xn = xmldoc.GetElementsByTagName("openSearch:totalResults")[0];
                iTotal = Convert.ToInt32(xn.InnerText);
                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmldoc.NameTable);
                xmlnsManager.AddNamespace("main", "http://www.w3.org/2005/Atom");
                xmlnsManager.AddNamespace("dxp", "http://schemas.google.com/analytics/2009");
                xmlnsManager.AddNamespace("ga", "http://schemas.google.com/ga/2009");
                xmlnsManager.AddNamespace("openSearch", "http://a9.com/-/spec/opensearch/1.1/");
                xmlnsManager.AddNamespace("gd", "http://schemas.google.com/g/2005");
                int count = xmldoc.SelectNodes("/main:feed/main:entry", xmlnsManager).Count;
                // A feed with no entries inserts nothing but still returns true, with iTotal set
                // from the feed.
                if (count > 0)
                {
                    int iTemp = 0;
                    XmlNode node = xmldoc.SelectSingleNode("/main:feed/main:entry", xmlnsManager);
                    // Only the first entry is inspected; every entry in a report has the same
                    // dimensions.
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name == "dxp:dimension")
                            iTemp++;
                    }
                    string strField = "";
                    // Three dimensions map to campaign, adgroup and keyname; two to source and
                    // medium; one to keyname. Any two-dimension report lands in the source and
                    // medium columns, so country plus region from GetGAMap_Region is stored there
                    // too.
                    if (iTemp > 2)
                        strField = "periodid,campaign,adgroup,keyname";
                    else if (iTemp == 2)
                        strField = "periodid,source,medium";
                    else if (iTemp == 1)
                        strField = "periodid,keyname";
                    else strField = "periodid";

                    // Metric columns are named by stripping the "ga:" prefix, for example
                    // ga:visits becomes visits. Values are later appended in entry child order, so
                    // the aggregate order must match each entry's metric order, or values land in
                    // the wrong columns.
                    XmlNodeList aggList = xmldoc.SelectNodes("/main:feed/dxp:aggregates/dxp:metric", xmlnsManager);
                    foreach (XmlNode item in aggList)
                        strField = strField + "," + item.Attributes["name"].Value.Replace("ga:", "");
                    int iAll = 0;
                    List<string> sqls = new List<string>();
                    XmlNodeList nodelist = xmldoc.SelectNodes("/main:feed/main:entry", xmlnsManager);
                    foreach (XmlNode item in nodelist)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("({0}", m_iPeriod);
                        // Dimension values come first in the tuple, in child order, matching the
                        // dimension columns chosen above.
                        for (int i = 0; i < item.ChildNodes.Count; i++)
                        {
                            if (item.ChildNodes[i].Name == "dxp:dimension")
                            {
                                string t1 = item.ChildNodes[i].Attributes["value"].Value;
                                // Only for the content staging table, a query string is cut off.
                                // For example, /a.html?x=1 becomes /a.html, so pages that differ
                                // only by query collapse to one keyname when GetGAContentDetail
                                // groups them.
                                if (t1.Contains("?") && strTable.Equals("t_ga_content_temp"))
                                {
                                    t1 = t1.Substring(0, t1.IndexOf('?'));
                                }
                                // Single quotes are doubled before the value is wrapped in quotes;
                                // for example, O'Neil becomes 'O''Neil'.
                                sb.Append(",'" + GetGBString(t1.Replace("'", "''")) + "'");
                            }
                        }
                        // Metric values are appended unquoted, so the target columns must accept
                        // them as numeric literals.
                        for (int i = 0; i < item.ChildNodes.Count; i++)
                        {
                            if (item.ChildNodes[i].Name == "dxp:metric")
                            {
                                sb.Append("," + item.ChildNodes[i].Attributes["value"].Value);
                            }
                        }
                        sb.Append(")");
                        // One statement per entry, for example insert into
                        // t_ga_summary(periodid,visits,...) values (12,340,...).
                        sqls.Add("insert into " + strTable + "(" + strField + ") values " + sb.ToString());
                        iAll++;
                    }
                    if (iAll > 0)
                    {
                        // All of the page's statements go to EXECtrance as one list. A false
                        // result makes the whole call return false.
                        if (!DB.Common.GetDataMySQL.EXECtrance(sqls))
                            return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Resets the out value, so a parse or database failure never triggers paging.
                iTotal = 0;
                return false;
            }
        }
        /// <summary>
        /// Buckets a one-dimension integer report into the caller's ranges and inserts one row per
        /// non-empty range. Counts are added into the GABlock objects in gbs, so a list must be
        /// fresh for each call. Unlike XML2DB, there is no try block: a non-numeric dimension or
        /// metric throws to the caller. Statement results are not checked, and a feed with entries
        /// always gives true.
        /// </summary>
        bool XML2DB_Block(XmlDocument xmldoc, string strTable, ref List<GABlock> gbs)
        {
            if (xmldoc == null) return false;
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmldoc.NameTable);
            xmlnsManager.AddNamespace("main", "http://www.w3.org/2005/Atom");
            xmlnsManager.AddNamespace("dxp", "http://schemas.google.com/analytics/2009");
            xmlnsManager.AddNamespace("ga", "http://schemas.google.com/ga/2009");
            xmlnsManager.AddNamespace("openSearch", "http://a9.com/-/spec/opensearch/1.1/");
            xmlnsManager.AddNamespace("gd", "http://schemas.google.com/g/2005");
            int count = xmldoc.SelectNodes("/main:feed/main:entry", xmlnsManager).Count;
            if (count > 0)
            {
                string strField = "";
                StringBuilder sbAll = new StringBuilder();
                // The column list always has periodid and keyname, followed by the aggregate
                // metric names. Each report method that uses this passes exactly one metric.
                strField = "periodid,keyname";

                XmlNodeList aggList = xmldoc.SelectNodes("/main:feed/dxp:aggregates/dxp:metric", xmlnsManager);
                foreach (XmlNode item in aggList)
                    strField = strField + "," + item.Attributes["name"].Value.Replace("ga:", "");
                int iAll = 0;
                XmlNodeList nodelist = xmldoc.SelectNodes("/main:feed/main:entry", xmlnsManager);

                foreach (XmlNode item in nodelist)
                {
                    int iDimension = 0;
                    int iMetric = 0;
                    for (int i = 0; i < item.ChildNodes.Count; i++)
                    {
                        if (item.ChildNodes[i].Name == "dxp:dimension")
                        {
                            // If an entry had several dimensions, the last one parsed would win;
                            // the callers pass one.
                            iDimension = Convert.ToInt32(item.ChildNodes[i].Attributes["value"].Value);
                        }
                    }
                    // Ranges are inclusive at both ends, and Find takes the first match. For
                    // example, a value of 10 falls in (9,14). A value outside every range matches
                    // nothing, and its entry is dropped.
                    GABlock gb = gbs.Find(delegate(GABlock ga) { return ga.iStart <= iDimension && ga.iEnd >= iDimension; });
                    if (gb != null)
                    {
                        for (int i = 0; i < item.ChildNodes.Count; i++)
                        {
                            if (item.ChildNodes[i].Name == "dxp:metric")
                            {
                                // Only the last metric child is kept, which is the single
                                // requested metric.
                                iMetric = Convert.ToInt32(item.ChildNodes[i].Attributes["value"].Value);
                            }
                        }
                        // For example, visit counts of 9, 12 and 14 with 4, 2 and 1 visits add 7
                        // to the (9,14) range.
                        gb.iCount += iMetric;
                    }
                }
                int iSubTotal = 0;
                foreach (GABlock item in gbs)
                {
                    GABlock gb = (GABlock)item;
                    // Ranges with no counted visits produce no row, so the table holds only
                    // non-empty ranges.
                    if (gb.iCount <= 0) continue;
                    if (sbAll.Length > 0) sbAll.Append(",");
                    sbAll.AppendFormat("({0},'{1}',{2})", this.m_iPeriod, gb.strName, gb.iCount);
                    iSubTotal++;
                    // With a threshold of 1, each range is inserted by its own statement, and the
                    // buffer is cleared after each insert.
                    if (iSubTotal >= 1)
                    {
                        DB.Common.GetDataMySQL.ExecNoQ("insert into " + strTable + "(" + strField + ")values" + sbAll.ToString());
                        sbAll.Remove(0, sbAll.Length);
                        iSubTotal = 0;
                    }
                }
                if (sbAll.Length > 0)
                {
                    DB.Common.GetDataMySQL.ExecNoQ("insert into " + strTable + "(" + strField + ")values" + sbAll.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the source filter when a source name is set, joining it to an existing filter with
        /// ";". For example, with source s, the string "a" becomes "a;ga:source%3D%3Ds", and ""
        /// becomes "ga:source%3D%3Ds". %3D is the URL-encoded "=". With no source name, the input
        /// comes back unchanged.
        /// </summary>
        string GetFilterString(string str)
        {
            string strReturn = str;
            if (this.m_strSourceName.Length > 0)
            {
                if (str.Length > 0)
                    strReturn = str + ";";
                strReturn = strReturn + "ga:source%3D%3D" + this.m_strSourceName;
            }
            return strReturn;
        }
        /// <summary>
        /// Loads one row of goal 1 to 10 totals for the period, with no dimension, then fills
        /// goalCompletionsAll as their sum.
        /// </summary>
        public bool GetGAGoalSummary(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[]{},
                     new Metric[] { 
                        Metric.goal1Completions,
                        Metric.goal2Completions,
                        Metric.goal3Completions,
                        Metric.goal4Completions,
                        Metric.goal5Completions,
                        Metric.goal6Completions,
                        Metric.goal7Completions,
                        Metric.goal8Completions,
                        Metric.goal9Completions,
                        Metric.goal10Completions
                        }, "", GetFilterString(""), dtStart, dtEnd);
                int iTotal = 0;
                this.XML2DB(xmldoc, "t_ga_goal_summary");
                // This runs even if the insert failed, and it only changes rows with this period
                // id.
                DB.Common.GetDataMySQL.ExecNoQ("update t_ga_goal_summary set goalCompletionsAll=goal1Completions+goal2Completions+goal3Completions+goal4Completions+goal5Completions+goal6Completions+goal7Completions+goal8Completions+goal9Completions+goal10Completions where periodid="
                    + this.m_iPeriod.ToString());
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Same as GetGAGoalSummary but split by date, so each day's row gets its own
        /// goalCompletionsAll sum.
        /// </summary>
        public bool GetGAGoalDayline(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.date },
                     new Metric[] { 
                        Metric.goal1Completions,
                        Metric.goal2Completions,
                        Metric.goal3Completions,
                        Metric.goal4Completions,
                        Metric.goal5Completions,
                        Metric.goal6Completions,
                        Metric.goal7Completions,
                        Metric.goal8Completions,
                        Metric.goal9Completions,
                        Metric.goal10Completions
                        }, "", GetFilterString(""), dtStart, dtEnd);
                this.XML2DB(xmldoc, "t_ga_goal_dayline");
                DB.Common.GetDataMySQL.ExecNoQ("update t_ga_goal_dayline set goalCompletionsAll=goal1Completions+goal2Completions+goal3Completions+goal4Completions+goal5Completions+goal6Completions+goal7Completions+goal8Completions+goal9Completions+goal10Completions where periodid="
                    + this.m_iPeriod.ToString());
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// One-row totals for the period, with no dimension, so only periodid and the metric
        /// columns are written.
        /// </summary>
        public bool GetGASummary(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { },
                     new Metric[] { 
                        Metric.visits,
                        Metric.pageviews,
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances,
                        Metric.newVisits,
                        Metric.visitors
                        }, "", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_summary");
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Per-date traffic rows; the result comes straight from XML2DB.
        /// </summary>
        public bool GetGADayline(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                Metric[] mets;
                // When a source filter is active, the visitors metric is left out of the request,
                // so no visitors column is written.
                if (m_strSourceName.Length > 0)
                {
                    mets = new Metric[] { 
                        Metric.visits,
                        Metric.pageviews,
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances,
                        Metric.newVisits };
                }
                else
                {
                    mets = new Metric[] { 
                        Metric.visits,
                        Metric.pageviews,
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances,
                        Metric.newVisits,
                        Metric.visitors };
                }
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.date },
                     mets,
                     "", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_dayline");
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Traffic by country, one keyname row per country. The sort argument is passed through to
        /// the requestor.
        /// </summary>
        public bool GetGAMap(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.country},
                     new Metric[] { Metric.visits,Metric.pageviews,Metric.timeOnSite,Metric.bounces,Metric.entrances,Metric.newVisits },
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_map");
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Country and region form two dimensions, so XML2DB writes them to the source and medium
        /// columns.
        /// </summary>
        public bool GetGAMap_Region(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account,
                    new Dimension[] { Dimension.country, Dimension.region },
                     new Metric[] { Metric.visits, Metric.pageviews, Metric.timeOnSite, Metric.bounces, Metric.entrances, Metric.newVisits },
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_map_region");
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Traffic split by visitor type, stored one row per type in keyname.
        /// </summary>
        public bool GetGANewVistor(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.visitorType },
                     new Metric[] { Metric.visits,Metric.pageviews,Metric.timeOnSite,Metric.bounces,Metric.entrances,Metric.newVisits },
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_newvisitor");
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Traffic by browser language, one keyname row per language.
        /// </summary>
        public bool GetGALanguage(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.language },
                     new Metric[] { Metric.visits, Metric.pageviews, Metric.timeOnSite, Metric.bounces, Metric.entrances, Metric.newVisits},
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_language");
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool GetGALoyalty(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.visitCount },
                     new Metric[] { Metric.visits }, "", GetFilterString(""), dtStart, dtEnd);
                // The first eight visit counts each get their own range, and from 9 upward the
                // ranges widen. The last range starts at 201 with a large upper bound.
                List<GABlock> gbs = new List<GABlock>{
                    new GABlock(1,1), new GABlock(2,2), new GABlock(3,3), new GABlock(4,4), new GABlock(5,5), 
                    new GABlock(6,6), new GABlock(7,7), new GABlock(8,8), new GABlock(9,14),                               
                    new GABlock(15,25), new GABlock(26,50), new GABlock(51,100), new GABlock(101,200),
                    new GABlock(201, 0x00FFFFFF)
                };
                return this.XML2DB_Block(xmldoc, "t_ga_Loyalty", ref gbs);
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        //daysSinceLastVisit:
        //0      1    2   3     4    5    6      7  
        //1天    2天  3天 4天   5天  6天  1 周    2周
        //8-14   15-30 31-60 61-120 121-364 >365
        public bool GetGARecency(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.daysSinceLastVisit },
                     new Metric[] { Metric.visits }, "", GetFilterString(""), dtStart, dtEnd);
                // Ranges follow the day groups listed above the method. Value 0 has its own range,
                // and 365 and above fall in the last range.
                List<GABlock> gbs = new List<GABlock>{
                    new GABlock(0,  0), new GABlock(1,1), new GABlock(2,2), new GABlock(3,3), new GABlock(4,4), new GABlock(5,5), 
                    new GABlock(6,6), new GABlock(7, 7), new GABlock(8,14),                               
                    new GABlock(15,30), new GABlock(31,60), new GABlock(61,120), new GABlock(121,364),
                    new GABlock(365, 0x00FFFFFF)
                };
                return this.XML2DB_Block(xmldoc, "t_ga_Recency", ref gbs);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool GetGAVisitLength(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.visitLength },
                     new Metric[] { Metric.visits }, "", GetFilterString(""), dtStart, dtEnd);
                // Seven ranges of visit-length values, from 0 to 10 up to 1801 and above.
                List<GABlock> gbs = new List<GABlock>{
                    new GABlock(0, 10), new GABlock(11,30), new GABlock(31,60), new GABlock(61,180), new GABlock(181,600),                                
                    new GABlock(601,1800), new GABlock(1801, 0x00FFFFFF)
                };
                return this.XML2DB_Block(xmldoc, "t_ga_VisitLength", ref gbs);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool GetGAVisitDepth(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account, new Dimension[] { Dimension.pageDepth },
                     new Metric[] { Metric.visits }, "", GetFilterString(""), dtStart, dtEnd);
                // Page depths 0 to 19 each get their own range; 20 and above are pooled into one.
                List<GABlock> gbs = new List<GABlock>{
                    new GABlock(0, 0),new GABlock(1, 1), new GABlock(2,2), new GABlock(3,3), new GABlock(4,4), new GABlock(5,5), new GABlock(6,6), 
                    new GABlock(7, 7), new GABlock(8,8), new GABlock(9,9), new GABlock(10,10), 
                    new GABlock(11,11), new GABlock(12,12), new GABlock(13,13), new GABlock(14,14), new GABlock(15,15), 
                    new GABlock(16,16), new GABlock(17, 17), new GABlock(18,18), new GABlock(19,19),                               
                    new GABlock(20,0x00FFFFFF)
                };
                return this.XML2DB_Block(xmldoc, "t_ga_VisitDepth", ref gbs);
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Two dimensions, so rows go to the source and medium columns, one per source and medium
        /// pair.
        /// </summary>
        public bool GetGASource(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldoc = m_requestor.getReport(m_account,
                    new Dimension[] { Dimension.source, Dimension.medium },
                     new Metric[] { 
                        Metric.visits, 
                        Metric.pageviews, 
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances, 
                        Metric.newVisits},
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                return this.XML2DB(xmldoc, "t_ga_source");
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Loads per-campaign traffic and the all-goals total. When a source name is set, it also
        /// loads per-goal counts into a side table and copies them onto the main rows. Returns true
        /// whether or not the XML2DB calls succeeded; only an exception gives false.
        /// </summary>
        public bool GetGASource_Campaign(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldocAll, xmldoc;
                xmldocAll = m_requestor.getReport(m_account,
                    new Dimension[] { Dimension.campaign },
                     new Metric[] { 
                        Metric.visits, 
                        Metric.pageviews, 
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances, 
                        Metric.newVisits, 
                        Metric.goalCompletionsAll}, 
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                this.XML2DB(xmldocAll, "t_ga_source_campaign");
                // Per-goal counts are fetched only in source mode; otherwise the goal columns of
                // t_ga_source_campaign are not filled here.
                if (m_strSourceName.Length > 0)
                {
                    xmldoc = m_requestor.getReport(m_account,
                        new Dimension[] { Dimension.campaign },
                         new Metric[] { 
                            Metric.goal1Completions,
                            Metric.goal2Completions,
                            Metric.goal3Completions,
                            Metric.goal4Completions,
                            Metric.goal5Completions,
                            Metric.goal6Completions,
                            Metric.goal7Completions,
                            Metric.goal8Completions,
                            Metric.goal9Completions,
                            Metric.goal10Completions}, 
                         "", GetFilterString(""), dtStart, dtEnd);
                    this.XML2DB(xmldoc, "t_ga_source_campaign_goal");
                    // Multi-table update that copies goal columns where both rows are in this
                    // period and share a keyname. It must run after both loads.
                    DB.Common.GetDataMySQL.ExecNoQ("update t_ga_source_campaign a,t_ga_source_campaign_goal b set a.goal1Completions=b.goal1Completions,a.goal2Completions=b.goal2Completions,a.goal3Completions=b.goal3Completions,a.goal4Completions=b.goal4Completions,a.goal5Completions=b.goal5Completions,a.goal6Completions=b.goal6Completions,a.goal7Completions=b.goal7Completions,a.goal8Completions=b.goal8Completions,a.goal9Completions=b.goal9Completions,a.goal10Completions=b.goal10Completions where a.periodid=" + this.m_iPeriod + "  and b.periodid=" + this.m_iPeriod + "  and a.keyname=b.keyname");
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Same flow as GetGASource_Campaign, keyed by ad group.
        /// </summary>
        public bool GetGASource_Group(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldocAll, xmldoc;
                xmldocAll = m_requestor.getReport(m_account,
                    new Dimension[] { Dimension.adGroup },
                     new Metric[] { 
                        Metric.visits, 
                        Metric.pageviews, 
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances, 
                        Metric.newVisits, 
                        Metric.goalCompletionsAll}, 
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                this.XML2DB(xmldocAll, "t_ga_source_adgroup");
                if (m_strSourceName.Length > 0)
                {
                    xmldoc = m_requestor.getReport(m_account,
                        new Dimension[] { Dimension.adGroup },
                         new Metric[] { 
                            Metric.goal1Completions,
                            Metric.goal2Completions,
                            Metric.goal3Completions,
                            Metric.goal4Completions,
                            Metric.goal5Completions,
                            Metric.goal6Completions,
                            Metric.goal7Completions,
                            Metric.goal8Completions,
                            Metric.goal9Completions,
                            Metric.goal10Completions}, 
                         "", GetFilterString(""), dtStart, dtEnd);
                    this.XML2DB(xmldoc, "t_ga_source_adgroup_goal");
                    DB.Common.GetDataMySQL.ExecNoQ("update t_ga_source_adgroup a,t_ga_source_adgroup_goal b set a.goal1Completions=b.goal1Completions,a.goal2Completions=b.goal2Completions,a.goal3Completions=b.goal3Completions,a.goal4Completions=b.goal4Completions,a.goal5Completions=b.goal5Completions,a.goal6Completions=b.goal6Completions,a.goal7Completions=b.goal7Completions,a.goal8Completions=b.goal8Completions,a.goal9Completions=b.goal9Completions,a.goal10Completions=b.goal10Completions where a.periodid=" + this.m_iPeriod + "  and b.periodid=" + this.m_iPeriod + "  and a.keyname=b.keyname");
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Three dimensions, so XML2DB writes campaign, adgroup and keyname columns. This is the
        /// only source report that pages: the first page's total decides how many more pages to
        /// fetch. In source mode, each traffic page is paired with a per-goal page of the same
        /// number.
        /// </summary>
        public bool GetGASource_Keyword(DateTime dtStart, DateTime dtEnd)
        {
            int iTotal = 0;
            try
            {
                // The base filter excludes direct and referral traffic; in source mode the source
                // clause is appended after it.
                XmlDocument xmldoc = m_requestor.getReport(m_account,
                    new Dimension[] { Dimension.campaign, Dimension.adGroup, Dimension.keyword },
                     new Metric[] { 
                        Metric.visits, 
                        Metric.pageviews, 
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances, 
                        Metric.newVisits,
                        Metric.goalStartsAll,
                        Metric.goalCompletionsAll
                        }, "-ga:visits", GetFilterString("ga:source!%3D(direct);ga:medium!%3Dreferral"),
                        dtStart, dtEnd);
                bool bReturn=this.XML2DB(xmldoc, "t_ga_source_keyword", out iTotal);
                // The goal report's filter has only the source clause, without the direct and
                // referral exclusions used for the traffic rows.
                if (iTotal > 0 && this.m_strSourceName.Length > 0)
                {
                    XmlDocument xmldocAll = m_requestor.getReport(m_account,
                       new Dimension[] { Dimension.campaign, Dimension.adGroup, Dimension.keyword },
                        new Metric[] { 
                            Metric.goal1Completions,
                            Metric.goal2Completions,
                            Metric.goal3Completions,
                            Metric.goal4Completions,
                            Metric.goal5Completions,
                            Metric.goal6Completions,
                            Metric.goal7Completions,
                            Metric.goal8Completions,
                            Metric.goal9Completions,
                            Metric.goal10Completions}, "", GetFilterString(""), dtStart, dtEnd);
                    this.XML2DB(xmldocAll, "t_ga_source_keyword_goal");
                }
                if (iTotal > this.m_iPageSize)
                {
                    // Rounds up. For example, a total of 2500 with a page size of 1000 gives 3
                    // pages, so the loop requests pages 2 and 3, since page 1 is already loaded.
                    int iPage = (iTotal - 1) / m_iPageSize + 1;
                    for (int i = 1; i < iPage; i++)
                    {
                        xmldoc = m_requestor.getReport(m_account,
                       new Dimension[] { Dimension.campaign, Dimension.adGroup, Dimension.keyword },
                        new Metric[] { 
                        Metric.visits, 
                        Metric.pageviews, 
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances, 
                        Metric.newVisits,
                        Metric.goalStartsAll,
                        Metric.goalCompletionsAll}, 
                        "-ga:visits", GetFilterString("ga:source!%3D(direct);ga:medium!%3Dreferral"), 
                        dtStart, dtEnd, (i + 1));
                        // The results of later pages are not checked; only the first page's result
                        // decides the return value.
                        bool bone = this.XML2DB(xmldoc, "t_ga_source_keyword");
                        if (this.m_strSourceName.Length > 0)
                        {
                            XmlDocument xmldocAll = m_requestor.getReport(m_account,
                               new Dimension[] { Dimension.campaign, Dimension.adGroup, Dimension.keyword },
                                new Metric[] { 
                                    Metric.goal1Completions,
                                    Metric.goal2Completions,
                                    Metric.goal3Completions,
                                    Metric.goal4Completions,
                                    Metric.goal5Completions,
                                    Metric.goal6Completions,
                                    Metric.goal7Completions,
                                    Metric.goal8Completions,
                                    Metric.goal9Completions,
                                    Metric.goal10Completions}, "", 
                                   GetFilterString(""), dtStart, dtEnd, (i + 1));
                            this.XML2DB(xmldocAll, "t_ga_source_keyword_goal");
                        }
                    }
                }
                if (this.m_strSourceName.Length > 0)
                {
                    // Joins on period, campaign, ad group and keyword, because keyname alone can
                    // repeat across campaigns and ad groups.
                    DB.Common.GetDataMySQL.ExecNoQ("update t_ga_source_keyword a,t_ga_source_keyword_goal b set a.goal1Completions=b.goal1Completions,a.goal2Completions=b.goal2Completions,a.goal3Completions=b.goal3Completions,a.goal4Completions=b.goal4Completions,a.goal5Completions=b.goal5Completions,a.goal6Completions=b.goal6Completions,a.goal7Completions=b.goal7Completions,a.goal8Completions=b.goal8Completions,a.goal9Completions=b.goal9Completions,a.goal10Completions=b.goal10Completions where a.periodid=" + this.m_iPeriod + "  and b.periodid=" + this.m_iPeriod + "  and a.campaign=b.campaign and a.adgroup=b.adgroup and a.keyname=b.keyname");
                }
                return bReturn;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Same flow as GetGASource_Campaign, keyed by ad content.
        /// </summary>
        public bool GetGASource_Idea(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                XmlDocument xmldocAll, xmldoc;
                xmldocAll = m_requestor.getReport(m_account,
                    new Dimension[] { Dimension.adContent},
                     new Metric[] { 
                        Metric.visits, 
                        Metric.pageviews, 
                        Metric.timeOnSite,
                        Metric.bounces,
                        Metric.entrances, 
                        Metric.newVisits, 
                        Metric.goalCompletionsAll}, 
                     "-ga:visits", GetFilterString(""), dtStart, dtEnd);
                this.XML2DB(xmldocAll, "t_ga_source_idea");
                if (m_strSourceName.Length > 0)
                {
                    xmldoc = m_requestor.getReport(m_account,
                        new Dimension[] { Dimension.adContent },
                         new Metric[] { 
                            Metric.goal1Completions,
                            Metric.goal2Completions,
                            Metric.goal3Completions,
                            Metric.goal4Completions,
                            Metric.goal5Completions,
                            Metric.goal6Completions,
                            Metric.goal7Completions,
                            Metric.goal8Completions,
                            Metric.goal9Completions,
                            Metric.goal10Completions}, 
                         "", GetFilterString(""), dtStart, dtEnd);
                    this.XML2DB(xmldoc, "t_ga_source_idea_goal");
                    DB.Common.GetDataMySQL.ExecNoQ("update t_ga_source_idea a,t_ga_source_idea_goal b set a.goal1Completions=b.goal1Completions,a.goal2Completions=b.goal2Completions,a.goal3Completions=b.goal3Completions,a.goal4Completions=b.goal4Completions,a.goal5Completions=b.goal5Completions,a.goal6Completions=b.goal6Completions,a.goal7Completions=b.goal7Completions,a.goal8Completions=b.goal8Completions,a.goal9Completions=b.goal9Completions,a.goal10Completions=b.goal10Completions where a.periodid=" + this.m_iPeriod + "  and b.periodid=" + this.m_iPeriod + "  and a.keyname=b.keyname");
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs four page-level reports in turn and always returns true unless one throws; their
        /// own results are not used. Path, landing and exit reports go through the staging table so
        /// query-string variants merge; the title report writes directly.
        /// </summary>
        public bool GetGAContent(DateTime dtStart, DateTime dtEnd)
        {
            try
            {
                // Page paths are summed per path without query strings into t_ga_content_page.
                bool bReturn1 = GetGAContentDetail(dtStart, dtEnd, new Dimension[] { Dimension.pagePath },
                    new Metric[] { 
                        Metric.visits,
                        Metric.pageviews,
                        Metric.timeOnPage,
                        Metric.bounces,
                        Metric.exits
                    }, "-ga:pageviews", "t_ga_content_page",true);
                // Titles carry no query strings, so rows go straight into t_ga_content_title.
                bool bReturn2 = GetGAContentDetail(dtStart, dtEnd, new Dimension[] { Dimension.pageTitle },
                    new Metric[] { 
                        Metric.visits,
                        Metric.pageviews,
                        Metric.timeOnPage, 
                        Metric.entrances,
                        Metric.bounces,
                        Metric.exits
                    }, "-ga:pageviews", "t_ga_content_title",false);
                // Only entrances and bounces are requested, so only those columns are filled in
                // the staging rows.
                bool bReturn3 = GetGAContentDetail(dtStart, dtEnd, 
                    new Dimension[] { Dimension.landingPagePath },
                    new Metric[] { Metric.entrances, Metric.bounces }, 
                    "-ga:entrances", "t_ga_content_landing", true);
                bool bReturn4 = GetGAContentDetail(dtStart, dtEnd, new Dimension[] { Dimension.exitPagePath },
                    new Metric[] { Metric.pageviews, Metric.exits }, "-ga:exits", "t_ga_content_exit", true);
                // Clears this period's staging rows once the last staged report has been copied
                // out.
                DB.Common.GetDataMySQL.ExecNoQ("delete from t_ga_content_temp where periodid="+this.m_iPeriod);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Loads every page of one report. With bUseTemp, rows go to t_ga_content_temp, where
        /// XML2DB strips query strings, and are then summed per keyname into strTable. Without it,
        /// rows go straight into strTable, one per entry.
        /// </summary>
        public bool GetGAContentDetail(DateTime dtStart, DateTime dtEnd, IEnumerable<Dimension> dimensions, IEnumerable<Metric> metrics, string strSort, string strTable, bool bUseTemp)
        {
            int iTotal = 0;
            string strT="t_ga_content_temp";
            if (!bUseTemp) strT = strTable;
            try
            {
                // The staging table is shared by the staged reports, so leftovers from the
                // previous report must go before this one loads, or they would be summed again.
                if(bUseTemp)
                    DB.Common.GetDataMySQL.ExecNoQ("delete from t_ga_content_temp where periodid=" + this.m_iPeriod);
                XmlDocument xmldoc = m_requestor.getReport(m_account, dimensions, metrics, strSort, GetFilterString(""), dtStart, dtEnd);
                bool bReturn=this.XML2DB(xmldoc, strT, out iTotal);
                // Paging is the same as in GetGASource_Keyword: pages 2 through the rounded-up
                // page count are fetched. Their results are ignored.
                if (iTotal > this.m_iPageSize)
                {
                    int iPage = (iTotal - 1) / this.m_iPageSize + 1;
                    for (int i = 1; i < iPage; i++)
                    {
                        xmldoc = m_requestor.getReport(m_account, dimensions, metrics, strSort, GetFilterString(""), dtStart, dtEnd, (i + 1));
                        bool bTwo = this.XML2DB(xmldoc, strT);
                    }
                }
                // Groups by the stripped path. For example, /a?x=1 and /a?y=2 with 3 pageviews
                // each become one /a row with 6.
                if(bUseTemp)
                    DB.Common.GetDataMySQL.ExecNoQ("insert into "+strTable+"(periodid,keyname,visits,pageviews,timeonpage,bounces,entrances,exits)select " + this.m_iPeriod + " as periodid,keyname as k,sum(visits),sum(pageviews),sum(timeonpage),sum(bounces),sum(entrances),sum(exits) from t_ga_content_temp  where periodid=" + this.m_iPeriod + " group by k");
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces this period's goal list in t_ga_goal. It has no try block, so a failure
        /// propagates through Download to the catch in DownloadProc.
        /// </summary>
        void GetGoals()
        {
            // Deleting first keeps a rerun for the same period from duplicating goal rows.
            DB.Common.GetDataMySQL.ExecNoQ("delete from t_ga_goal where periodid=" + this.m_iPeriod);
            List<AnalyticsGoalInfo> accountGoal = new List<AnalyticsGoalInfo>();
            accountGoal = this.m_requestor.GetAccountsGoal(this.m_strWebProperty);
            // One insert per goal. A null name is stored as an empty string, and single quotes are
            // doubled.
            foreach (AnalyticsGoalInfo info in accountGoal)
                DB.Common.GetDataMySQL.ExecNoQ("insert into t_ga_goal(periodid,number,name)values(" + this.m_iPeriod + "," + info.Id + ",'" + (info.Name ?? "").Replace("'", "''") + "')");
        }
        /// <summary>
        /// Returns true as soon as the work is queued; the outcome is recorded only through the
        /// period status or the log written by DownloadProc.
        /// </summary>
        public bool DownloadGAData(DateTime dtStart,DateTime dtEnd)
        {
            m_dtStart = dtStart;
            m_dtEnd=dtEnd;
            WaitCallback callback = new WaitCallback(this.DownloadProc);
            ThreadPool.QueueUserWorkItem(callback);
            return true;
        }
        /// <summary>
        /// Runs on a pool thread. It records success as the isok period status, and a false result
        /// by deleting the period. An exception is logged with the configured path, and the period
        /// is left as it was.
        /// </summary>
        private void DownloadProc(object state)
        {
            try
            {
                bool bReturn = Download();
                if (bReturn)
                {
                    bool b1 = DBGAdata.UpdatePeriod(this.m_iPeriod, DB.Lib.SEMEffStatus.isok);
                }
                else
                {
                    DBGAdata.DelPeriod(this.m_iPeriod);
                }
            }
            catch (Exception ex)
            {
                DataDB.LogInfo.WLlog(ex.ToString(), DB.Common.ConnectionStr.GetPath());
            }
        }

        /// <summary>
        /// Init must succeed first, since it sets m_account for every request. Each chain uses
        /// &amp;&amp;, so the first false stops the remaining reports, and the rows already written
        /// stay in place.
        /// </summary>
        bool Download()
        {
            if (!this.Init())
            {
                DataDB.LogInfo.WLlog("流量 - 账户验证失败:" + m_iPeriod.ToString(), DB.Common.ConnectionStr.GetPath());
                return false;
            }
            // Goal names are refreshed before any report, in both modes.
            GetGoals();
            // In source mode only the dayline, goal dayline and four source reports run.
            if (m_strSourceName.Length > 0)
            {
                return GetGADayline(m_dtStart, m_dtEnd)
                    && GetGAGoalDayline(m_dtStart, m_dtEnd)
                    && GetGASource_Campaign(m_dtStart, m_dtEnd)
                    && GetGASource_Group(m_dtStart, m_dtEnd)
                    && GetGASource_Keyword(m_dtStart, m_dtEnd)
                    && GetGASource_Idea(m_dtStart, m_dtEnd);
            }
            else
            {
                // Site-wide reports run first, then the source reports, then the goal totals, and
                // content last, since it is the only step using the staging table.
                if (!(GetGASummary(m_dtStart, m_dtEnd)
                    && GetGADayline(m_dtStart, m_dtEnd)
                    && GetGAMap(m_dtStart, m_dtEnd)
                    && GetGAMap_Region(m_dtStart, m_dtEnd)
                    && GetGANewVistor(m_dtStart, m_dtEnd)
                    && GetGALanguage(m_dtStart, m_dtEnd)
                    && GetGALoyalty(m_dtStart, m_dtEnd)
                    && GetGARecency(m_dtStart, m_dtEnd)
                    && GetGAVisitLength(m_dtStart, m_dtEnd)
                    && GetGAVisitDepth(m_dtStart, m_dtEnd)))
                    return false;
                if (!(GetGASource(m_dtStart, m_dtEnd)
                    && GetGASource_Campaign(m_dtStart, m_dtEnd)
                    && GetGASource_Group(m_dtStart, m_dtEnd)
                    && GetGASource_Keyword(m_dtStart, m_dtEnd)
                    && GetGASource_Idea(m_dtStart, m_dtEnd)))
                    return false;
                if (!(GetGAGoalSummary(m_dtStart, m_dtEnd)
                    && GetGAGoalDayline(m_dtStart, m_dtEnd)))
                    return false;
                if (!(GetGAContent(m_dtStart, m_dtEnd)))
                    return false;
                return true;
            }

        }
    }
}
