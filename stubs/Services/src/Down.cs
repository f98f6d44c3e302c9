// Stand-in for the maker's big-customer service `down` (down.asmx), with only the operations the clients call:
// Login answers a big customer (large="1" in App_Data/users.xml) from that file, UpdatePwd keeps the new password
// in App_Data/kept/passwords.xml, and GetLocaldownDis (a licence gate) always refuses.
using System.Linq;
using System.Web.Services;
using System.Xml.Linq;

namespace Services
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Down : WebService
    {
        /// <summary>E(&lt;i&gt;&lt;u/&gt;&lt;p/&gt;&lt;/i&gt;) → E(&lt;i&gt;&lt;re s/&gt;&lt;k/&gt;&lt;c&gt;&lt;a/&gt;…&lt;/c&gt;&lt;plist/&gt;&lt;uplist/&gt;&lt;/i&gt;); s -1 = wrong user or password, -2 = no accounts</summary>
        [WebMethod]
        public string Login(string encXml)
        {
            string xml = Store.D(encXml);
            XElement user = Store.SignIn(Store.Tag(xml, "u"), Store.Tag(xml, "p"));
            if (user == null || Store.A(user, "large") != "1")
                return Store.E("<i><re s=\"-1\"/></i>");
            if (!user.Elements("account").Any())
                return Store.E("<i><re s=\"-2\"/></i>");
            string id = Store.A(user, "id");
            XElement i = new XElement("i",
                new XElement("re", new XAttribute("s", "1")),
                new XElement("k", new XAttribute("u", Store.A(user, "name")), new XAttribute("uid", id), new XAttribute("kuid", Store.A(user, "kuid")),
                    new XAttribute("kuser", Store.A(user, "kuser")), new XAttribute("kpw", Store.A(user, "kpw"))),
                new XElement("c", user.Elements("account").Select(a => Store.Copy(a, "a", "u", "s", "param1", "param2", "param3", "param4", "param5", "r"))),
                new XElement("plist", Store.Data().Element("products").Elements().Select(p => Store.Copy(p, "item", "id", "name"))),
                new XElement("uplist", user.Elements("priv").Select(p => new XElement("item", new XAttribute("uid", id), new XAttribute("tpid", Store.A(p, "tpid"))))));
            return Store.E(i.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>E(user), E(old), E(new) → "Ok" or the reason</summary>
        [WebMethod]
        public string UpdatePwd(string encUser, string encOld, string encNew)
        {
            string user = Store.D(encUser), pwd = Store.D(encNew);
            if (Store.SignIn(user, Store.D(encOld)) == null)
                return "原密码错误";
            if (pwd == "")
                return "新密码不能为空";
            Store.Keep("passwords", k => k.Add(new XElement("p", new XAttribute("user", user), new XAttribute("pwd", pwd), new XAttribute("dt", Store.Now()))));
            return "Ok";
        }

        /// <summary>local download licence gate: always "off" here (no licence can be had from a stand-in)</summary>
        [WebMethod]
        public string GetLocaldownDis(string user, long imid, string loginId, bool blocaldown, bool bskdown)
        {
            return "off:本地下载未授权";
        }
    }
}
