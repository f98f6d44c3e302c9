// Stand-in for the Google Analytics Data Export API v2 client (the API and its ClientLogin sign-in are
// retired by Google). It answers from its own data file instead of Google's servers: the file named by the
// appSetting "GADataFile" (default GoogleAnalytics.xml; a relative path is taken from the application's base folder), of the form
//   <ga>
//     <account user="u@x" password="p" webPropertyId="UA-1-1" tableId="ga:1" title="site">
//       <goal id="1" name="注册"/>
//       <row date="2014-03-01" source="baidu" medium="cpc" keyword="k" pagePath="/a" visits="3" pageviews="7" .../>
//     </account>
//   </ga>
// A <row> is one day's raw figures: its attributes are Dimension and Metric names (missing dimension
// "(not set)", missing metric 0); GAInfo's download needs visitCount, daysSinceLastVisit, visitLength and pageDepth. getReport keeps the rows of the date range that pass the filter, groups
// them by the asked dimensions, sums the asked metrics, sorts, pages (1000 rows a page) and answers the
// v2 Atom feed (openSearch:totalResults, dxp:aggregates, one entry per group).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace DB.BU.ga
{
    public class ReportRequestor
    {
        const string AtomNs = "http://www.w3.org/2005/Atom";
        const string DxpNs = "http://schemas.google.com/analytics/2009";
        const string OpenSearchNs = "http://a9.com/-/spec/opensearch/1.1/";
        const int PageSize = 1000;

        readonly List<AnalyticsAccountInfo> accounts = new List<AnalyticsAccountInfo>();

        /// <summary>
        /// Keeps the sign-in; GetAccounts answers the data file's accounts of this user and password (none when
        /// they are wrong or the file is missing).
        /// </summary>
        public ReportRequestor(string user, string pwd)
        {
            if (!File.Exists(DataFile()))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(DataFile());
            foreach (XmlElement acc in doc.DocumentElement.SelectNodes("account"))
            {
                if (acc.GetAttribute("user") == user && acc.GetAttribute("password") == pwd)
                {
                    accounts.Add(new AnalyticsAccountInfo
                    {
                        WebPropertyID = acc.GetAttribute("webPropertyId"),
                        TableID = acc.GetAttribute("tableId"),
                        Title = acc.GetAttribute("title"),
                        Data = acc
                    });
                }
            }
        }

        static string DataFile()
        {
            string file = ConfigurationManager.AppSettings["GADataFile"];
            if (string.IsNullOrEmpty(file))
                file = "GoogleAnalytics.xml";
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        public List<AnalyticsAccountInfo> GetAccounts()
        {
            return new List<AnalyticsAccountInfo>(accounts);
        }

        public List<AnalyticsGoalInfo> GetAccountsGoal(string webProperty)
        {
            List<AnalyticsGoalInfo> goals = new List<AnalyticsGoalInfo>();
            foreach (AnalyticsAccountInfo acc in accounts.Where(a => a.WebPropertyID == webProperty))
                foreach (XmlElement g in acc.Data.SelectNodes("goal"))
                    goals.Add(new AnalyticsGoalInfo(g.GetAttribute("id"), g.GetAttribute("name")));
            return goals;
        }

        public XmlDocument getReport(AnalyticsAccountInfo account, IEnumerable<Dimension> dimensions, IEnumerable<Metric> metrics,
            string sort, string filter, DateTime start, DateTime end)
        {
            return getReport(account, dimensions, metrics, sort, filter, start, end, 1);
        }

        /// <param name="page">page number, from 1</param>
        public XmlDocument getReport(AnalyticsAccountInfo account, IEnumerable<Dimension> dimensions, IEnumerable<Metric> metrics,
            string sort, string filter, DateTime start, DateTime end, int page)
        {
            string[] dims = dimensions.Select(d => d.ToString()).ToArray();
            string[] mets = metrics.Select(m => m.ToString()).ToArray();
            List<string[]> conditions = ParseFilter(filter);

            // group the rows of the range that pass the filter
            Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
            Dictionary<string, double[]> sums = new Dictionary<string, double[]>();
            List<string> order = new List<string>();
            double[] total = new double[mets.Length];
            foreach (XmlElement row in account.Data.SelectNodes("row"))
            {
                DateTime day = ParseDate(row.GetAttribute("date"));
                if (day.Date < start.Date || day.Date > end.Date) continue;
                if (!conditions.All(c => (Dim(row, c[0]) == c[2]) == (c[1] == "==")))
                    continue;
                string[] values = dims.Select(d => Dim(row, d)).ToArray();
                string key = string.Join("\u0001", values);
                if (!sums.ContainsKey(key))
                {
                    keys[key] = values;
                    sums[key] = new double[mets.Length];
                    order.Add(key);
                }
                for (int i = 0; i < mets.Length; i++)
                {
                    // Each metric is a plain sum over the daily rows. So visitors across several
                    // days is the sum of each day's count, while Google Analytics counted unique
                    // visitors over the whole date range.
                    double v = Met(row, mets[i]);
                    sums[key][i] += v;
                    total[i] += v;
                }
            }

            IEnumerable<string> sorted = order;
            if (!string.IsNullOrEmpty(sort))
            {
                IOrderedEnumerable<string> ordered = null;
                foreach (string part in sort.Split(','))
                {
                    bool desc = part.StartsWith("-");
                    string name = part.TrimStart('-').Replace("ga:", "");
                    // A sort name that is neither an asked metric nor an asked dimension is
                    // skipped here, while the GA v2 export answered such a query with an error.
                    int mi = Array.IndexOf(mets, name);
                    int di = Array.IndexOf(dims, name);
                    Func<string, object> by;
                    if (mi >= 0) by = k => sums[k][mi];
                    else if (di >= 0) by = k => keys[k][di];
                    else continue;
                    if (ordered == null)
                        ordered = desc ? sorted.OrderByDescending(by) : sorted.OrderBy(by);
                    else
                        ordered = desc ? ordered.ThenByDescending(by) : ordered.ThenBy(by);
                }
                if (ordered != null) sorted = ordered;
            }
            List<string> pageKeys = sorted.Skip((Math.Max(page, 1) - 1) * PageSize).Take(PageSize).ToList();

            XmlDocument doc = new XmlDocument();
            XmlElement feed = doc.CreateElement("feed", AtomNs);
            doc.AppendChild(feed);
            feed.SetAttribute("xmlns:dxp", DxpNs);
            feed.SetAttribute("xmlns:openSearch", OpenSearchNs);
            Add(feed, "openSearch:totalResults", OpenSearchNs, order.Count.ToString(CultureInfo.InvariantCulture));
            Add(feed, "openSearch:startIndex", OpenSearchNs, ((Math.Max(page, 1) - 1) * PageSize + 1).ToString(CultureInfo.InvariantCulture));
            Add(feed, "openSearch:itemsPerPage", OpenSearchNs, PageSize.ToString(CultureInfo.InvariantCulture));
            Add(feed, "dxp:tableId", DxpNs, account.TableID);
            XmlElement agg = Add(feed, "dxp:aggregates", DxpNs, null);
            for (int i = 0; i < mets.Length; i++)
                Item(agg, "dxp:metric", mets[i], Number(total[i]));
            foreach (string key in pageKeys)
            {
                XmlElement entry = Add(feed, "entry", AtomNs, null);
                for (int i = 0; i < dims.Length; i++)
                    Item(entry, "dxp:dimension", dims[i], keys[key][i]);
                for (int i = 0; i < mets.Length; i++)
                    Item(entry, "dxp:metric", mets[i], Number(sums[key][i]));
            }
            return doc;
        }

        /// <summary>
        /// Only an AND (";") of "==" and "!=" tests on row attributes is understood here. The GA v2
        /// filter syntax also had OR (","), regular-expression and contains operators, and numeric
        /// comparisons on metrics. In this stub, a part that uses none of the two operators is
        /// dropped rather than rejected, so "ga:visits&gt;5" filters nothing.
        /// </summary>
        static List<string[]> ParseFilter(string filter)
        {
            List<string[]> list = new List<string[]>();
            if (string.IsNullOrEmpty(filter)) return list;
            foreach (string part in Uri.UnescapeDataString(filter).Split(';'))
            {
                foreach (string op in new[] { "==", "!=" })
                {
                    int at = part.IndexOf(op, StringComparison.Ordinal);
                    if (at < 0) continue;
                    list.Add(new[] { part.Substring(0, at).Replace("ga:", ""), op, part.Substring(at + 2) });
                    break;
                }
            }
            return list;
        }

        static DateTime ParseDate(string s)
        {
            return DateTime.ParseExact(s, new[] { "yyyy-MM-dd", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        static string Dim(XmlElement row, string name)
        {
            if (name == "date")
                return ParseDate(row.GetAttribute("date")).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return row.HasAttribute(name) ? row.GetAttribute(name) : "(not set)";
        }

        static double Met(XmlElement row, string name)
        {
            string v = row.GetAttribute(name);
            return v.Length == 0 ? 0 : double.Parse(v, CultureInfo.InvariantCulture);
        }

        static string Number(double d)
        {
            return d.ToString("R", CultureInfo.InvariantCulture);
        }

        static XmlElement Add(XmlElement parent, string name, string ns, string text)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name, ns);
            if (text != null) e.InnerText = text;
            parent.AppendChild(e);
            return e;
        }

        static void Item(XmlElement parent, string name, string gaName, string value)
        {
            XmlElement e = Add(parent, name, DxpNs, null);
            e.SetAttribute("name", "ga:" + gaName);
            e.SetAttribute("value", value);
        }
    }
}
