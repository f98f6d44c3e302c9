// Stand-in for the maker's web services (do.asmx, down.asmx, UserWebService.asmx), which can't be had here.
// Store: the site's data files under App_Data. users.xml (read only) holds the users its sign-in knows, their
// search-engine accounts, privileges, consumption and click records, and the product and price lists;
// everything the clients send is kept in App_Data/kept/<kind>.xml and answered from there.
// Messages are encrypted as the client does (TripleDES, Unicode text, hex), key and IV from web.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace Services
{
    static class Store
    {
        static readonly object gate = new object();

        static string Dir
        {
            get { return HostingEnvironment.MapPath("~/App_Data"); }
        }

        /// <summary>users.xml, the stand-in's own list of users, products and prices</summary>
        public static XElement Data()
        {
            return XDocument.Load(Path.Combine(Dir, "users.xml")).Root;
        }

        public static XElement User(string attr, string value)
        {
            if (value == null) return null;
            return Data().Elements("user").FirstOrDefault(u => (string)u.Attribute(attr) == value);
        }

        /// <summary>the user by name and password (a password changed through down.UpdatePwd wins over users.xml)</summary>
        public static XElement SignIn(string name, string pwd)
        {
            XElement user = User("name", name);
            if (user == null || pwd == null) return null;
            XElement changed = Kept("passwords").Elements("p").LastOrDefault(p => (string)p.Attribute("user") == name);
            string current = changed != null ? (string)changed.Attribute("pwd") : (string)user.Attribute("pwd");
            return current == pwd ? user : null;
        }

        /// <summary>a copy of what is kept under this kind</summary>
        public static XElement Kept(string kind)
        {
            lock (gate)
            {
                string file = Path.Combine(Dir, "kept", kind + ".xml");
                return File.Exists(file) ? XDocument.Load(file).Root : new XElement("kept");
            }
        }

        /// <summary>changes what is kept under this kind and writes it back</summary>
        public static void Keep(string kind, Action<XElement> change)
        {
            lock (gate)
            {
                XElement root = Kept(kind);
                change(root);
                Directory.CreateDirectory(Path.Combine(Dir, "kept"));
                root.Save(Path.Combine(Dir, "kept", kind + ".xml"));
            }
        }

        public static string Setting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>true when the client's version is missing or not below MinClientVersion</summary>
        public static bool VersionOk(string ver)
        {
            if (string.IsNullOrEmpty(ver)) return true;
            Version v;
            return Version.TryParse(ver, out v) && v >= Version.Parse(Setting("MinClientVersion"));
        }

        static TripleDESCryptoServiceProvider Provider()
        {
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            provider.Key = Convert.FromBase64String(Setting("TripleDesKey"));
            provider.IV = Convert.FromBase64String(Setting("TripleDesIV"));
            return provider;
        }

        public static string E(string str)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            byte[] enc = Provider().CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
            StringBuilder builder = new StringBuilder();
            foreach (byte b in enc) builder.AppendFormat("{0:X2}", b);
            return builder.ToString();
        }

        public static string D(string str)
        {
            byte[] bytes = new byte[str.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(str.Substring(i * 2, 2), 16);
            return Encoding.Unicode.GetString(Provider().CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
        }

        /// <summary>the text of &lt;name&gt;…&lt;/name&gt; in a request the client built by concatenation (not escaped)</summary>
        public static string Tag(string xml, string name)
        {
            Match m = Regex.Match(xml, "<" + name + ">(.*?)</" + name + ">", RegexOptions.Singleline);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>a new element with the named attributes of src, "" where src has none</summary>
        public static XElement Copy(XElement src, string name, params string[] attrs)
        {
            return new XElement(name, attrs.Select(a => new XAttribute(a, (string)src.Attribute(a) ?? "")));
        }

        public static string A(XElement e, string attr)
        {
            return (string)e.Attribute(attr) ?? "";
        }

        public static Dictionary<string, object> Json(string json)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            return js.Deserialize<Dictionary<string, object>>(json);
        }

        public static string ToJson(object o)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            return js.Serialize(o);
        }

        public static string Str(Dictionary<string, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) && v != null ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : "";
        }

        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
