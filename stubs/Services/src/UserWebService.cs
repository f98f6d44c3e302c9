// Stand-in for the maker's click-protection service UserWebService.asmx, with only the operations the clients call.
// Sign-in (LogInClick) checks the user and password from App_Data/users.xml and keeps a token per user; every other
// call needs that user id and token. IP lists (type "0" white, "1" black), bound accounts, sub-role, state and
// advanced settings are kept in App_Data/kept/; balances, money records and click records come from users.xml.
// Answers are JSON {"state":…}: "0" ok, "-2" bad token, "-3" bad request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml.Linq;

namespace Services
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class UserWebService : WebService
    {
        const string BadToken = "{\"state\":\"-2\",\"msg\":\"token无效，请重新登录\"}";
        const string BadPost = "{\"state\":\"-3\",\"msg\":\"参数错误\"}";

        static string Ok(params object[] pairs)
        {
            Dictionary<string, object> d = new Dictionary<string, object> { { "state", "0" } };
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return Store.ToJson(d);
        }

        static bool Auth(string userid, string token)
        {
            return !string.IsNullOrEmpty(token) && Store.Kept("tokens").Elements("t").Any(t => Store.A(t, "userid") == userid && Store.A(t, "token") == token);
        }

        static Dictionary<string, object> Post(string post)
        {
            try { return post != null && post.TrimStart().StartsWith("{") ? Store.Json(post) : new Dictionary<string, object>(); }
            catch (ArgumentException) { return null; }
        }

        /// <summary>E(user), E(pwd) → {"State":"0","ToKen":…} or {"State":"1","ToKen":""}</summary>
        [WebMethod]
        public string LogInClick(string encUser, string encPwd)
        {
            XElement user = Store.SignIn(Store.D(encUser), Store.D(encPwd));
            if (user == null)
                return "{\"State\":\"1\",\"ToKen\":\"\"}";
            string userid = Store.A(user, "id"), token = Guid.NewGuid().ToString("N");
            Store.Keep("tokens", k =>
            {
                k.Elements("t").Where(t => Store.A(t, "userid") == userid).Remove();
                k.Add(new XElement("t", new XAttribute("userid", userid), new XAttribute("token", token), new XAttribute("dt", Store.Now())));
            });
            return Store.ToJson(new Dictionary<string, object> { { "State", "0" }, { "ToKen", token } });
        }

        static string ChangeIPs(string userid, string token, string post, bool add)
        {
            if (!Auth(userid, token)) return BadToken;
            Dictionary<string, object> j = Post(post);
            string type = Store.Str(j, "type");
            string[] ips = Store.Str(j, "ip").Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (ips.Length == 0 || (type != "0" && type != "1")) return BadPost;
            Store.Keep("iplist", k =>
            {
                foreach (string ip in ips)
                {
                    k.Elements("ip").Where(x => Store.A(x, "userid") == userid && Store.A(x, "ip") == ip).Remove();
                    if (add) k.Add(new XElement("ip", new XAttribute("userid", userid), new XAttribute("ip", ip), new XAttribute("type", type), new XAttribute("dt", Store.Now())));
                }
            });
            return Ok("count", ips.Length);
        }

        /// <summary>adds IPs to the user's list: post {"ip":"a,b","type":"0" white | "1" black}</summary>
        [WebMethod]
        public string AddIPToBlackList(string userid, string token, string post)
        {
            return ChangeIPs(userid, token, post, true);
        }

        /// <summary>removes IPs from the user's list: post {"ip":"a,b","type":…}</summary>
        [WebMethod]
        public string DelIPFromBlackList(string userid, string token, string post)
        {
            return ChangeIPs(userid, token, post, false);
        }

        /// <summary>the user's IP list of one type ("0" white, "1" black, "" both): {"state":"0","list":[{ip,type,dt}]}</summary>
        [WebMethod]
        public string GetBlackList(string userid, string token, string types)
        {
            if (!Auth(userid, token)) return BadToken;
            return Ok("list", IPs(userid).Where(x => string.IsNullOrEmpty(types) || Store.A(x, "type") == types)
                .Select(x => new Dictionary<string, object> { { "ip", Store.A(x, "ip") }, { "type", Store.A(x, "type") }, { "dt", Store.A(x, "dt") } }).ToList());
        }

        static IEnumerable<XElement> IPs(string userid)
        {
            return Store.Kept("iplist").Elements("ip").Where(x => Store.A(x, "userid") == userid);
        }

        static string GetSetting(string userid, string token, string name)
        {
            if (!Auth(userid, token)) return BadToken;
            XElement s = Store.Kept("settings").Elements("s").FirstOrDefault(x => Store.A(x, "userid") == userid && Store.A(x, "name") == name);
            return Ok("data", s != null ? s.Value : "");
        }

        static string SetSetting(string userid, string token, string name, string value)
        {
            if (!Auth(userid, token)) return BadToken;
            Store.Keep("settings", k =>
            {
                k.Elements("s").Where(x => Store.A(x, "userid") == userid && Store.A(x, "name") == name).Remove();
                k.Add(new XElement("s", new XAttribute("userid", userid), new XAttribute("name", name), new XAttribute("dt", Store.Now()), value ?? ""));
            });
            return Ok();
        }

        /// <summary>the accounts bound to the user, as last set: {"state":"0","data":post}</summary>
        [WebMethod]
        public string GetBindAccount(string userid, string token)
        {
            return GetSetting(userid, token, "bind");
        }

        [WebMethod]
        public string SetBindAccount(string userid, string token, string post)
        {
            return SetSetting(userid, token, "bind", post);
        }

        /// <summary>the sub-role settings, as last set: {"state":"0","data":post}</summary>
        [WebMethod]
        public string GetZJRole(string userid, string token)
        {
            return GetSetting(userid, token, "zjrole");
        }

        [WebMethod]
        public string SetZJRole(string userid, string token, string post)
        {
            return SetSetting(userid, token, "zjrole", post);
        }

        /// <summary>pause (0) / run (1) the protection; answered back by GetUserClickInfo</summary>
        [WebMethod]
        public string SetUserState(string userid, string token, int state)
        {
            return SetSetting(userid, token, "userstate", state.ToString());
        }

        [WebMethod]
        public string SetAdvancedState(string userid, string token, string post)
        {
            return SetSetting(userid, token, "advanced", post);
        }

        /// <summary>balance, day and month budget (users.xml &lt;pmc&gt;) and the state set by SetUserState</summary>
        [WebMethod]
        public string GetUserClickInfo(string userid, string token)
        {
            if (!Auth(userid, token)) return BadToken;
            XElement pmc = Store.User("id", userid).Element("pmc") ?? new XElement("pmc");
            XElement s = Store.Kept("settings").Elements("s").FirstOrDefault(x => Store.A(x, "userid") == userid && Store.A(x, "name") == "userstate");
            return Ok("balance", Store.A(pmc, "balance"), "daybudget", Store.A(pmc, "daybudget"), "monthbudget", Store.A(pmc, "monthbudget"), "userstate", s != null ? s.Value : "1");
        }

        /// <summary>the user's money records (users.xml &lt;money&gt;)</summary>
        [WebMethod]
        public string GetUserMoneyRecord(string userid, string token)
        {
            if (!Auth(userid, token)) return BadToken;
            return Ok("list", Store.User("id", userid).Elements("money")
                .Select(m => new Dictionary<string, object> { { "dt", Store.A(m, "dt") }, { "amount", Store.A(m, "amount") }, { "memo", Store.A(m, "memo") } }).ToList());
        }

        static string Code(string userid, string extra)
        {
            if (Store.User("id", userid) == null) return "{\"state\":\"-1\"}";
            Uri u = HttpContext.Current.Request.Url;
            return Ok("code", "<script type=\"text/javascript\" src=\"" + u.Scheme + "://" + u.Authority + "/track.js?uid=" + HttpUtility.UrlEncode(userid) + extra + "\"></script>");
        }

        /// <summary>the tracking code the user puts on the landing pages</summary>
        [WebMethod]
        public string GetTackCode(string userid)
        {
            return Code(userid, "");
        }

        /// <summary>the tracking code for the advanced protection, userid E()-encrypted</summary>
        [WebMethod]
        public string GetAdvancedCode(string encUserid)
        {
            return Code(Store.D(encUserid), "&adv=1");
        }

        static readonly string[] Fields = { "keyword", "pageurl", "visitor", "dt", "doresult", "src", "spenttime", "clickcnt", "levels", "ip", "loc", "ismobile" };

        /// <summary>the user's click records between two days, filtered by the post's keyword and ip; iptype/doresult from the kept IP lists</summary>
        static List<Dictionary<string, object>> Clicks(string userid, Dictionary<string, object> j, DateTime from, DateTime to)
        {
            Dictionary<string, string> ips = new Dictionary<string, string>();
            foreach (XElement x in IPs(userid)) ips[Store.A(x, "ip")] = Store.A(x, "type");
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            foreach (XElement c in Store.User("id", userid).Elements("click"))
            {
                DateTime dt;
                if (!DateTime.TryParse(Store.A(c, "dt"), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) || dt.Date < from || dt.Date > to) continue;
                if (Store.Str(j, "keyword") != "" && !Store.A(c, "keyword").Contains(Store.Str(j, "keyword"))) continue;
                if (Store.Str(j, "ip") != "" && Store.A(c, "ip") != Store.Str(j, "ip")) continue;
                Dictionary<string, object> d = Fields.ToDictionary(f => f, f => (object)Store.A(c, f));
                string type;
                d["iptype"] = ips.TryGetValue(Store.A(c, "ip"), out type) ? type : "2";
                if (type == "0") d["doresult"] = "-1";
                list.Add(d);
            }
            return list;
        }

        static bool Range(Dictionary<string, object> j, out DateTime from, out DateTime to)
        {
            from = to = DateTime.Today;
            return j != null && DateTime.TryParse(Store.Str(j, "sdate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                && DateTime.TryParse(Store.Str(j, "edate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out to) && from <= to;
        }

        static string Today(string userid, string token, string post)
        {
            if (!Auth(userid, token)) return BadToken;
            Dictionary<string, object> j = Post(post);
            return j == null ? BadPost : Ok("list", Clicks(userid, j, DateTime.Today, DateTime.Today));
        }

        static string Custom(string userid, string token, string post)
        {
            if (!Auth(userid, token)) return BadToken;
            Dictionary<string, object> j = Post(post);
            DateTime from, to;
            if (!Range(j, out from, out to)) return BadPost;
            if (to > from.AddMonths(1)) return "{\"state\":\"-3\",\"msg\":\"单次条件不能超过一个月\"}";
            return Ok("list", Clicks(userid, j, from, to));
        }

        /// <summary>today's click records: post {keyword?, ip?}</summary>
        [WebMethod]
        public string GetClickDetailInfo(string userid, string token, string post)
        {
            return Today(userid, token, post);
        }

        /// <summary>click records before today: post {keyword?, ip?}</summary>
        [WebMethod]
        public string NewGetClickDetailInfo(string userid, string token, string post)
        {
            if (!Auth(userid, token)) return BadToken;
            Dictionary<string, object> j = Post(post);
            return j == null ? BadPost : Ok("list", Clicks(userid, j, DateTime.MinValue, DateTime.Today.AddDays(-1)));
        }

        /// <summary>click records of a period of at most a month: post {sdate, edate, keyword?, ip?}</summary>
        [WebMethod]
        public string CustomGetClickDetailInfo(string userid, string token, string post)
        {
            return Custom(userid, token, post);
        }

        /// <summary>today's click records, for export</summary>
        [WebMethod]
        public string GetOutClickDetailInfo(string userid, string token, string post)
        {
            return Today(userid, token, post);
        }

        /// <summary>click records of a period, for export</summary>
        [WebMethod]
        public string CustomGetOutClickDetailInfo(string userid, string token, string post)
        {
            return Custom(userid, token, post);
        }

        /// <summary>how many click records the user has</summary>
        [WebMethod]
        public string GetLevelCount(string userid, string token)
        {
            if (!Auth(userid, token)) return BadToken;
            return Ok("count", Store.User("id", userid).Elements("click").Count());
        }

        static bool Bad(Dictionary<string, object> c)
        {
            string levels = (string)c["levels"];
            return levels != "" && levels != "0" && (string)c["iptype"] != "0";
        }

        /// <summary>clicks and suspect clicks per day of a period: post {sdate, edate}</summary>
        [WebMethod]
        public string DetailsStatistical(string userid, string token, string post)
        {
            return Grouped(userid, token, post, c => ((string)c["dt"]).Split(' ')[0], "dt");
        }

        /// <summary>clicks and suspect clicks per keyword of a period: post {sdate, edate}</summary>
        [WebMethod]
        public string DetailsReport(string userid, string token, string post)
        {
            return Grouped(userid, token, post, c => (string)c["keyword"], "keyword");
        }

        static string Grouped(string userid, string token, string post, Func<Dictionary<string, object>, string> key, string name)
        {
            if (!Auth(userid, token)) return BadToken;
            Dictionary<string, object> j = Post(post);
            DateTime from, to;
            if (!Range(j, out from, out to)) return BadPost;
            return Ok("list", Clicks(userid, j, from, to).GroupBy(key).OrderBy(g => g.Key)
                .Select(g => new Dictionary<string, object> { { name, g.Key }, { "clicks", g.Count() }, { "bad", g.Count(Bad) } }).ToList());
        }
    }
}
