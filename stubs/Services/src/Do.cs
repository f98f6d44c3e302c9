// Stand-in for the maker's do.asmx (sign-in and account sync, module grants, cloud backup of bid rules, mobile
// binding), with only the operations the clients call. Sign-in checks a user and password from App_Data/users.xml
// and answers that user's accounts, products and privileges from it; the trial flag always says the trial is over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Services;
using System.Xml.Linq;

namespace Services
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Do : WebService
    {
        static string Re(string s, string reason)
        {
            return new XElement("i", new XElement("re", new XAttribute("s", s), new XAttribute("r", reason))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>sign-in: E(&lt;i&gt;&lt;u/&gt;&lt;p/&gt;[&lt;v/&gt;]&lt;/i&gt;), key E(user+pwd) → E(status, user, accounts, products, privileges, prices, mobile, sem/wd type, trial flag)</summary>
        [WebMethod]
        public string xsy1(string encXml, string encKey)
        {
            string xml = Store.D(encXml);
            string u = Store.Tag(xml, "u"), p = Store.Tag(xml, "p");
            if (u == null || p == null || Store.D(encKey) != u + p)
                return Store.E(Re("0", "请求无效"));
            XElement user = Store.SignIn(u, p);
            if (user == null)
                return Store.E(Re("0", "用户名或密码错误"));
            if (Store.A(user, "large") == "1")
                return Store.E(Re("0", "您当前是大客户，请下载大客户版本登录本软件"));
            if (!Store.VersionOk(Store.Tag(xml, "v")))
                return Store.E(Re("0", "您的版本过低，请升级后再登录"));
            XElement data = Store.Data();
            string id = Store.A(user, "id");
            XElement mobile = Mobile(id);
            XElement i = new XElement("i",
                new XElement("re", new XAttribute("s", "1"), new XAttribute("r", "")),
                new XElement("u", new XAttribute("n", u), new XAttribute("id", id)),
                new XElement("c", user.Elements("account").Select(a => Store.Copy(a, "a", "u", "s", "m", "d", "r", "et"))),
                new XElement("p", data.Element("products").Elements().Select(a => Store.Copy(a, "a", "id", "name", "des", "url", "price", "type", "search", "searchlist"))),
                new XElement("up", Privileges(user).Select(a => Store.Copy(a, "a", "uid", "tpid", "sdate", "edate", "rdate", "state", "type", "cost", "money"))),
                new XElement("pr", data.Element("prices").Elements().Select(a => Store.Copy(a, "a", "functionid", "money", "months", "quota"))),
                new XElement("m", new XAttribute("phone", mobile != null ? Store.A(mobile, "mobile") : Store.A(user, "phone")), new XAttribute("chkedtype", Store.A(user, "chkedtype"))),
                new XElement("st", new XAttribute("type", Store.A(user, "semtype"))),
                new XElement("wt", new XAttribute("type", Store.A(user, "wdtype"))),
                // the trial is over: this stand-in never answers a running trial
                new XElement("t", new XAttribute("type", "1")));
            return Store.E(i.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>the user's privileges from users.xml and the modules granted through SetUserPd</summary>
        static IEnumerable<XElement> Privileges(XElement user)
        {
            string id = Store.A(user, "id"), name = Store.A(user, "name");
            foreach (XElement p in user.Elements("priv"))
            {
                XElement c = new XElement(p);
                c.SetAttributeValue("uid", id);
                yield return c;
            }
            foreach (XElement m in Store.Kept("modules").Elements("m").Where(m => Store.A(m, "user") == name && Store.A(m, "granted") == "1"))
                yield return new XElement("priv", new XAttribute("uid", id), new XAttribute("tpid", Store.A(m, "module")),
                    new XAttribute("sdate", Store.A(m, "dt")), new XAttribute("rdate", Store.A(m, "dt")), new XAttribute("state", Store.A(m, "state")));
        }

        static XElement Mobile(string userid)
        {
            return Store.Kept("mobiles").Elements("m").LastOrDefault(m => Store.A(m, "userid") == userid);
        }

        /// <summary>contract: E(user), key E(user+suffix) → E(&lt;i&gt;&lt;re s d1 d2 max cost typeuser/&gt;&lt;/i&gt;), cost = the user's consumption</summary>
        [WebMethod]
        public string xsy2(string encUser, string encKey)
        {
            string u = Store.D(encUser);
            XElement user = Store.User("name", u);
            if (user == null || !Store.D(encKey).StartsWith(u) || user.Element("contract") == null)
                return Store.E("<i><re s=\"0\" r=\"\" de=\"用户不存在\"/></i>");
            XElement c = user.Element("contract");
            double cost = user.Elements("cost").Sum(x => double.Parse(Store.A(x, "cost"), CultureInfo.InvariantCulture));
            XElement re = new XElement("re", new XAttribute("s", "1"), new XAttribute("d1", Store.A(c, "d1")), new XAttribute("d2", Store.A(c, "d2")),
                new XAttribute("max", Store.A(c, "max")), new XAttribute("cost", cost.ToString(CultureInfo.InvariantCulture)), new XAttribute("typeuser", Store.A(c, "typeuser")));
            return Store.E(new XElement("i", re).ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>customer-service call-back request: E(&lt;i&gt;&lt;u/&gt;&lt;p/&gt;&lt;pn/&gt;&lt;/i&gt;) → kept in kept/callbacks.xml</summary>
        [WebMethod]
        public string xsy3(string encXml, string encKey)
        {
            string xml = Store.D(encXml);
            string u = Store.Tag(xml, "u"), p = Store.Tag(xml, "p"), pn = Store.Tag(xml, "pn");
            if (u == null || Store.D(encKey) != u + p || Store.SignIn(u, p) == null)
                return Store.E(Re("-3", "用户名或密码错误"));
            if (Store.Kept("callbacks").Elements("c").Any(c => Store.A(c, "user") == u))
                return Store.E(Re("-2", "您已提交过申请，客服将尽快与您联系"));
            Store.Keep("callbacks", k => k.Add(new XElement("c", new XAttribute("user", u), new XAttribute("phone", pn ?? ""), new XAttribute("dt", Store.Now()))));
            return Store.E(Re("1", "提交成功，客服将尽快与您联系"));
        }

        /// <summary>landing URL of an account: E(&lt;i&gt;&lt;un/&gt;&lt;se/&gt;&lt;url/&gt;&lt;/i&gt;), key E(un+se) → kept in kept/urls.xml</summary>
        [WebMethod]
        public string xsy4(string encXml, string encKey)
        {
            string xml = Store.D(encXml);
            string un = Store.Tag(xml, "un"), se = Store.Tag(xml, "se"), url = Store.Tag(xml, "url");
            if (un == null || Store.D(encKey) != un + se)
                return "0";
            Store.Keep("urls", k =>
            {
                k.Elements("u").Where(x => Store.A(x, "un") == un && Store.A(x, "se") == se).Remove();
                k.Add(new XElement("u", new XAttribute("un", un), new XAttribute("se", se), new XAttribute("url", url ?? ""), new XAttribute("dt", Store.Now())));
            });
            return "1";
        }

        /// <summary>consumption records of a user: E(userid), E(date prefix or "0" for all) → E(&lt;i&gt;&lt;re s msg/&gt;&lt;list&gt;&lt;item/&gt;…&lt;/list&gt;&lt;/i&gt;)</summary>
        [WebMethod]
        public string xsy5(string encUserId, string encDate)
        {
            XElement user = Store.User("id", Store.D(encUserId));
            string dt = Store.D(encDate);
            if (user == null)
                return Store.E("<i><re s=\"0\" msg=\"用户不存在\"/><list/></i>");
            XElement i = new XElement("i", new XElement("re", new XAttribute("s", "1"), new XAttribute("msg", "")),
                new XElement("list", user.Elements("cost").Where(c => dt == "0" || dt == "" || Store.A(c, "dt").StartsWith(dt))
                    .Select(c => Store.Copy(c, "item", "dt", "cost", "account", "searchengineid"))));
            return Store.E(i.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>the user's customer-service contact as JSON</summary>
        [WebMethod]
        public string CustomerService(string userid)
        {
            XElement user = Store.User("id", userid);
            if (user == null || user.Element("cs") == null)
                return "{\"state\":\"-1\"}";
            XElement cs = user.Element("cs");
            return Store.ToJson(new Dictionary<string, object> { { "state", "1" }, { "name", Store.A(cs, "name") }, { "qq", Store.A(cs, "qq") }, { "tel", Store.A(cs, "tel") } });
        }

        /// <summary>"ok" when the client's version is not below MinClientVersion</summary>
        [WebMethod]
        public string GetVer(string ver)
        {
            return Store.VersionOk(ver) ? "ok" : "您的版本过低，请升级到 " + Store.Setting("MinClientVersion") + " 以上版本";
        }

        /// <summary>E(kuid) → E("btype,mobile") of the user's bound mobile, or "0"</summary>
        [WebMethod]
        public string GetCheckPhone(string encKuid)
        {
            XElement user = Store.User("kuid", Store.D(encKuid));
            if (user == null) return "0";
            XElement m = Mobile(Store.A(user, "id"));
            string mobile = m != null ? Store.A(m, "mobile") : Store.A(user, "phone");
            return mobile == "" ? "0" : Store.E(Store.A(user, "chkedtype") + "," + mobile);
        }

        /// <summary>big customer's accounts and URLs: E("kuid;service;,users,;,urls,") → kept in kept/bigurls.xml</summary>
        [WebMethod]
        public string UploadBigUrl(string encList)
        {
            string[] parts = Store.D(encList).Split(';');
            if (parts.Length < 4) return "0";
            Store.Keep("bigurls", k =>
            {
                k.Elements("b").Where(x => Store.A(x, "kuid") == parts[0]).Remove();
                k.Add(new XElement("b", new XAttribute("kuid", parts[0]), new XAttribute("service", parts[1]),
                    new XAttribute("users", parts[2].Trim(',')), new XAttribute("urls", parts[3].Trim(',')), new XAttribute("dt", Store.Now())));
            });
            return "1";
        }

        /// <summary>SMS check code E({userid,mobile,code}): not sent anywhere, kept in kept/sms.xml → E("1")</summary>
        [WebMethod]
        public string GetMsg(string encJson)
        {
            Dictionary<string, object> j = Store.Json(Store.D(encJson));
            if (Store.User("id", Store.Str(j, "userid")) == null || Store.Str(j, "mobile") == "")
                return Store.E("0");
            Store.Keep("sms", k => k.Add(new XElement("s", new XAttribute("userid", Store.Str(j, "userid")), new XAttribute("mobile", Store.Str(j, "mobile")),
                new XAttribute("code", Store.Str(j, "code")), new XAttribute("dt", Store.Now()))));
            return Store.E("1");
        }

        /// <summary>binds a mobile E({userid,mobile}) → kept in kept/mobiles.xml, "1" = bound</summary>
        [WebMethod]
        public string BingUserMobile(string encJson)
        {
            Dictionary<string, object> j = Store.Json(Store.D(encJson));
            string userid = Store.Str(j, "userid"), mobile = Store.Str(j, "mobile");
            if (Store.User("id", userid) == null || mobile == "")
                return "0";
            Store.Keep("mobiles", k =>
            {
                k.Elements("m").Where(x => Store.A(x, "userid") == userid).Remove();
                k.Add(new XElement("m", new XAttribute("userid", userid), new XAttribute("mobile", mobile), new XAttribute("dt", Store.Now())));
            });
            return "1";
        }

        /// <summary>module request, kept in kept/modules.xml: 0 = granted (free modules only), 1 = refused, -1 = unknown user or module</summary>
        [WebMethod]
        public long SetUserPd(string user, int moduleId, int state)
        {
            XElement product = Store.Data().Element("products").Elements().FirstOrDefault(p => Store.A(p, "id") == moduleId.ToString());
            if (Store.User("name", user) == null || product == null)
                return -1;
            // a paid module is not granted by asking: that stays with the purchase
            bool granted = double.Parse(Store.A(product, "price"), CultureInfo.InvariantCulture) == 0;
            Store.Keep("modules", k => k.Add(new XElement("m", new XAttribute("user", user), new XAttribute("module", moduleId), new XAttribute("state", state),
                new XAttribute("granted", granted ? "1" : "0"), new XAttribute("dt", Store.Now()))));
            return granted ? 0 : 1;
        }

        /// <summary>checks the token of a rule request {ver,userid,accountname,planList,type,token,searchengineid}; null when it fails</summary>
        static Dictionary<string, object> RoleRequest(string json, out string user, out string account)
        {
            Dictionary<string, object> j = Store.Json(json);
            user = account = null;
            string uid = Store.Str(j, "userid"), aname = Store.Str(j, "accountname");
            if (uid == "" || aname == "" || Store.Str(j, "token").Trim() != uid + aname)
                return null;
            user = Store.D(uid);
            account = Store.D(aname);
            return j;
        }

        static IEnumerable<Dictionary<string, object>> Plans(Dictionary<string, object> j)
        {
            object list;
            if (j.TryGetValue("planList", out list) && list is IEnumerable)
                foreach (object o in (IEnumerable)list)
                    if (o is Dictionary<string, object>) yield return (Dictionary<string, object>)o;
        }

        static bool Same(XElement r, string user, string account, string se)
        {
            return Store.A(r, "user") == user && Store.A(r, "account") == account && Store.A(r, "se") == se;
        }

        /// <summary>cloud backup of bid rules: each plan's rules (base64 zip) kept in kept/roles.xml; type 0 = whole account, 1 = chosen plans; "1" = ok</summary>
        [WebMethod]
        public string UpLoadRole(string json)
        {
            string user, account;
            Dictionary<string, object> j = RoleRequest(json, out user, out account);
            if (j == null) return "0";
            string se = Store.Str(j, "searchengineid"), type = Store.Str(j, "type");
            List<Dictionary<string, object>> plans = Plans(j).ToList();
            Store.Keep("roles", k =>
            {
                if (type == "0")
                    k.Elements("r").Where(r => Same(r, user, account, se)).Remove();
                foreach (Dictionary<string, object> p in plans)
                {
                    string planid = Store.Str(p, "planid"), role = Store.Str(p, "planrole");
                    k.Elements("r").Where(r => Same(r, user, account, se) && Store.A(r, "planid") == planid).Remove();
                    if (role != "")
                        k.Add(new XElement("r", new XAttribute("user", user), new XAttribute("account", account), new XAttribute("se", se),
                            new XAttribute("planid", planid), new XAttribute("dt", Store.Now()), role));
                }
            });
            return "1";
        }

        static string Backups(string json, bool withRules)
        {
            string user, account;
            Dictionary<string, object> j = RoleRequest(json, out user, out account);
            if (j == null)
                return Store.ToJson(new Dictionary<string, object> { { "Result", "0" }, { "Msg", "验证失败" }, { "DataList", new object[0] } });
            string se = Store.Str(j, "searchengineid");
            HashSet<string> wanted = new HashSet<string>(Plans(j).Select(p => Store.Str(p, "planid")));
            List<object> list = new List<object>();
            foreach (XElement r in Store.Kept("roles").Elements("r").Where(r => Same(r, user, account, se)))
            {
                if (Store.Str(j, "type") == "1" && !wanted.Contains(Store.A(r, "planid"))) continue;
                Dictionary<string, object> item = new Dictionary<string, object> { { "planid", Store.A(r, "planid") } };
                if (withRules) item["Rolestr"] = r.Value;
                list.Add(item);
            }
            return Store.ToJson(new Dictionary<string, object> { { "Result", "1" }, { "Msg", "" }, { "DataList", list } });
        }

        /// <summary>the kept rules of the account (type 0) or of the chosen plans (type 1): {Result,Msg,DataList:[{planid,Rolestr}]}</summary>
        [WebMethod]
        public string DownLoadRole(string json)
        {
            return Backups(json, true);
        }

        /// <summary>the plans of the account that have kept rules: {Result,Msg,DataList:[{planid}]}</summary>
        [WebMethod]
        public string DownLoadRolePlanID(string json)
        {
            return Backups(json, false);
        }

        /// <summary>rule format version (RoleVersion in web.config)</summary>
        [WebMethod]
        public string ServerRolever()
        {
            return Store.Setting("RoleVersion");
        }
    }
}
