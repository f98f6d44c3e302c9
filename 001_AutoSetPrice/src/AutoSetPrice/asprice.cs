/*
 * Computes new keyword bid prices from an XML task and returns them as an XML keylist. GetScheme
 * reads the task's type and routes type 0 to GetSchemePos (reach a target rank), type 1 to
 * GetSchemeCPC (steer toward a cost-per-click figure) and type 2 to GetSchemeMaxViews. For
 * position pricing, PosCompare picks a direction and step, GetPrice or GetLRPrice applies the
 * step, and SetLastPrice records the move. State is shared through PosTimeOut: dictLast holds the
 * last price, rank, time and direction per "user:keyword:area:media" key, dictASPos counts
 * repeated first-place hits, and dicthistoryLast holds history rows that UpdateHistory loads from
 * MySQL and GetMaxFitPrice searches, returning -1 while UpdateHistory's lflag is 1. The class also
 * carries TripleDES, DES and RSA string helpers that the pricing methods do not call.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using DB.Common;
using System.Data;
using System.Collections.Generic;
using System.Linq;



namespace AutoSetPrice
{
    public class asprice
    {
        public Dictionary<string, long> dictposcnt = new Dictionary<string, long>();
    

        public string HelloWorld()
        {
            return "Hello World";
        }

        /// <summary>
        /// Reverses Encrypt_DES. It turns the hex text back into bytes, two characters per byte,
        /// decrypts them with TripleDES using the Base64 key and IV from the TripleDesKey and
        /// TripleDesIV app settings, and reads the plaintext as UTF-16. For example, "0AFF" yields
        /// the bytes 0x0A and 0xFF before decryption.
        /// </summary>
        public static string Decrypt_DES(string str)
        {
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            int index = 0;
            // Integer division sets the byte count, so with an odd-length input the last character
            // is ignored.
            byte[] bytes = new byte[str.Length / 2];
            for (index = 0; index < (str.Length / 2); index++)
            {
                // Parses each two-character slice as base 16. A non-hex pair throws a
                // FormatException to the caller.
                int num2 = Convert.ToInt32(str.Substring(index * 2, 2), 0x10);
                bytes[index] = (byte)num2;
            }
            // Both settings must be present and valid Base64. TripleDES accepts only a 16- or
            // 24-byte key and an 8-byte IV, and the setters throw on any other length.
            provider.Key = Convert.FromBase64String(System.Configuration.ConfigurationManager.AppSettings["TripleDesKey"]);
            provider.IV = Convert.FromBase64String(System.Configuration.ConfigurationManager.AppSettings["TripleDesIV"]);
            MemoryStream stream = new MemoryStream();
            new StringBuilder();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Write);
            stream2.Write(bytes, 0, bytes.Length);
            // FlushFinalBlock processes the last block and removes the padding. With a wrong key
            // or corrupted input it throws a CryptographicException instead of returning text.
            stream2.FlushFinalBlock();
            // Uses UTF-16 to match the encoding Encrypt_DES used before encrypting.
            return Encoding.Unicode.GetString(stream.ToArray());
        }

        /// <summary>
        /// Encrypts the UTF-16 bytes of the string with TripleDES, using the same configured key
        /// and IV as Decrypt_DES, and returns the ciphertext as uppercase hex. Padding rounds the
        /// ciphertext up to whole 8-byte blocks, so "a" (2 bytes) becomes one block and 16 hex
        /// characters.
        /// </summary>
        public static string Encrypt_DES(string str)
        {
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            provider.Key = Convert.FromBase64String(System.Configuration.ConfigurationManager.AppSettings["TripleDesKey"]);
            provider.IV = Convert.FromBase64String(System.Configuration.ConfigurationManager.AppSettings["TripleDesIV"]);
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(), CryptoStreamMode.Write);
            stream2.Write(bytes, 0, bytes.Length);
            // Without this call the final padded block would never reach the memory stream and the
            // output would be short.
            stream2.FlushFinalBlock();
            StringBuilder builder = new StringBuilder();
            foreach (byte num in stream.ToArray())
            {
                // X2 writes every byte as exactly two uppercase hex digits with a leading zero.
                // This fixed width is what lets Decrypt_DES split the text every two characters.
                builder.AppendFormat("{0:X2}", num);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Decrypts Base64 DES ciphertext made by DesEncrypt. Both key and IV are the UTF-8 bytes
        /// of the first 8 characters of key, so a key shorter than 8 characters makes Substring
        /// throw. Non-ASCII characters produce more than 8 bytes, which DES rejects as a key size.
        /// </summary>
        public string DesDecrypt(string decryptString, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            // The same 8 bytes serve as the IV, so a given key and plaintext always produce the
            // same ciphertext.
            byte[] ivBytes = keyBytes;
            byte[] inputBytes = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
            stream2.Write(inputBytes, 0, inputBytes.Length);
            stream2.FlushFinalBlock();
            // The result is UTF-8, matching how DesEncrypt encoded the plaintext.
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Encrypts UTF-8 text with DES, using the first 8 characters of key as both key and IV,
        /// and returns Base64. DesDecrypt with the same key reverses it.
        /// </summary>
        public string DesEncrypt(string encryptString, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            byte[] ivBytes = keyBytes;
            byte[] inputBytes = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
            stream2.Write(inputBytes, 0, inputBytes.Length);
            stream2.FlushFinalBlock();
            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>
        /// Encrypts text with an RSA public key given in .NET XML key format. The text is cut into
        /// 50-character pieces, each piece is encrypted separately and Base64-encoded, and every
        /// piece, including the last, is followed by the literal separator ThisIsSplit. An empty
        /// string produces no pieces and returns an empty string.
        /// </summary>
        public string RSAEncrypt(string xmlPublicKey, string EncryptString)
        {
            byte[] plainBytes, cipherBytes;
            string result = string.Empty;
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(xmlPublicKey);
            // Rounds up so a partial final piece is counted: 120 characters gives ceil(2.4) = 3
            // pieces of 50, 50 and 20.
            int blockCount = (int)Math.Ceiling(EncryptString.Length / 50d);
            for (int i = 0; i < blockCount; i++)
            {
                // Every piece is 50 characters except the last, which takes whatever remains.
                int len = EncryptString.Length - i * 50 > 50 ? 50 : EncryptString.Length - i * 50;
                // Each 50-character piece becomes 100 UTF-16 bytes. With PKCS#1 v1.5 padding this
                // needs a modulus of at least 111 bytes, which a 1024-bit key (128 bytes) meets.
                plainBytes = new UnicodeEncoding().GetBytes(EncryptString.Substring(i * 50, len));
                // Passing false selects PKCS#1 v1.5 padding instead of OAEP, so the receiver must
                // decrypt with the same padding.
                cipherBytes = rsa.Encrypt(plainBytes, false);
                result = result + Convert.ToBase64String(cipherBytes) + "ThisIsSplit";
            }
            return result;
        }

        /// <summary>
        /// Entry point that picks a pricing scheme from the task's type element and returns that
        /// scheme's XML. Any exception thrown while parsing or pricing comes back as an Exception
        /// element holding the message. A missing root, a missing type or a type other than 0, 1 or
        /// 2 returns an empty string.
        /// </summary>
        public string GetScheme(string strXml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the task
                // text refers to.
                doc.XmlResolver = null;
                doc.LoadXml(strXml);
                // Selecting from the document node matches only a root element named task. Any
                // other root ends the call with an empty string.
                XmlNode node = doc.SelectSingleNode("task");
                if (node == null)
                    return "";

                // The value -1 marks "no type found yet". If it is still -1 after the loop, none
                // of the branches match and the method returns "".
                int itype = -1;
                // This can iterate at most once, because a document has a single root element.
                foreach (XmlNode rootnode in doc.SelectNodes("task"))
                {
                    foreach (XmlNode xmlItem in rootnode.ChildNodes)
                    {
                        if (xmlItem.Name == "type")
                        {
                            // Non-numeric type text throws here, and the catch below turns it into
                            // the Exception reply.
                            itype = Convert.ToInt32(xmlItem.InnerText);
                            break;
                        }
                    }

                    if (itype >= 0)
                        break;
                }

                if (itype == 0)
                {
                    string strkey = GetSchemePos(strXml);
                    return strkey;
                }
                else if (itype == 1)
                {
                    // Only the CPC scheme writes its request and its result to the log file, in
                    // that order.
                    SaveLog(strXml);
                    string strkeyCPC = GetSchemeCPC(strXml);
                    SaveLog(strkeyCPC);
                    return strkeyCPC;

                }
                else if (itype == 2)
                {
                    string result = GetSchemeMaxViews(strXml);
                    return result;
                }
            }
            catch (Exception e)
            {
                string ret = "";
                // Callers can tell failure from success because the reply's root element is
                // Exception rather than keylist or state.
                ret = string.Format("<Exception>{0}</Exception>", e.Message);
                return ret;
            }
            return "";
        }


        /// <summary>
        /// Prices each keyword toward a target rank. A first pass reads task-wide settings (target,
        /// account, media, price bounds, step). A second pass reads every keylist item and either
        /// hands it to GetMaxView when no target exists, or asks PosCompare for a direction and
        /// applies it through GetLRPrice, GetPrice or PosCompare's ready-made price. Each new price
        /// is then held inside the item's min/max bounds and the move is recorded with
        /// SetLastPrice. Each item yields an item element carrying either the new price or the
        /// unchanged price with a cause.
        /// </summary>
        public string GetSchemePos(string strXml)
        {
            StringBuilder sbSchema = new StringBuilder();
            sbSchema.AppendFormat("<keylist>");
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(strXml);
            XmlNode node = doc.SelectSingleNode("task");
            if (node == null)
                return sbSchema.ToString();

            string strDesPos = "";
            string str_group_account = "";
            string strmediaid = "";

            double dbSchemeMaxPrice = 0;
            double dbSchemeMinPrice = 0;
            double dbMaxPrice = 0;
            double dbMinPrice = 0;
            // Default step used when an item has an empty step element. An item with no step
            // element at all instead takes the step that PosCompare chooses.
            string strSchemestep = "5%";
            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {

                foreach (XmlNode xmlItem in rootnode.ChildNodes)
                {
                    if (xmlItem.Name == "despos")
                    {
                        strDesPos = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "account")
                    {
                        str_group_account = xmlItem.InnerText;
                        // Replace removes every occurrence of the prefix, not just the leading
                        // one, so "google_shop" becomes "shop". The stripped account then forms
                        // the first part of every shared-state key.
                        if (str_group_account.Length > 7 && str_group_account.Substring(0, 7).CompareTo("google_") == 0)
                        {
                            str_group_account = str_group_account.Replace("google_", "");
                        }
                        if (str_group_account.Length > 7 && str_group_account.Substring(0, 6).CompareTo("baidu_") == 0)
                        {
                            str_group_account = str_group_account.Replace("baidu_", "");
                        }

                    }
                    else if (xmlItem.Name == "mediaid")
                    {
                        strmediaid = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "maxprice")
                    {
                        // Task-level bounds apply to any item whose own maxprice or minprice is
                        // missing or below 0.01.
                        dbSchemeMaxPrice = Convert.ToDouble(xmlItem.InnerText);
                    }
                    else if (xmlItem.Name == "minprice")
                    {
                        dbSchemeMinPrice = Convert.ToDouble(xmlItem.InnerText);
                    }
                    else if (xmlItem.Name == "step")
                    {
                        strSchemestep = xmlItem.InnerText;
                    }
                }

            }

            // These per-item values are declared outside the item loop and are not reset for each
            // item. An item that lacks one of these elements reuses the value from the previous
            // item.
            string strKeyword = "";
            string strCurPos = "";
            string strAreaid = "";
            string strdate = "";
            string strcurprice = "";
            string strunitrealid = "";
            string strkeyrealid = "";
            string strmatchtype = "";

            long lLeftMaxPos = 0;
            long lRightMaxPos = 0;
            long lDesPosType = 0;
            long lCurPosType = 0;

            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {
                foreach (XmlNode fstnode in rootnode.ChildNodes)
                {
                    if (fstnode.Name == "keylist")
                    {

                        foreach (XmlNode xmlItem in fstnode.ChildNodes)
                        {
                            if (xmlItem.Name == "item")
                            {
                                // Only the target, step and price bounds are reset for each item;
                                // every other field carries over.
                                string strDesPos1 = "";
                                string strschemestep1 = "";
                                dbMaxPrice = 0;
                                dbMinPrice = 0;

                                foreach (XmlNode keyNode in xmlItem.ChildNodes)
                                {
                                    if (keyNode.Name == "keyword")
                                    {
                                        strKeyword = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "curpos")
                                    {
                                        strCurPos = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "postype")
                                    {
                                        // The postype and despostype codes (1, 2, 3) are
                                        // normalised below. From the offsets PosCompare applies, 1
                                        // and 3 act as the left and right position lists.
                                        lCurPosType = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "leftmaxpos")
                                    {
                                        lLeftMaxPos = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "rightmaxpos")
                                    {
                                        lRightMaxPos = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "date")
                                    {
                                        strdate = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "curprice")
                                    {
                                        strcurprice = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "areaid")
                                    {
                                        strAreaid = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "unitrealid")
                                    {
                                        strunitrealid = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "keyrealid")
                                    {
                                        strkeyrealid = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "matchtype")
                                    {
                                        strmatchtype = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "maxprice")
                                    {
                                        dbMaxPrice = Convert.ToDouble(keyNode.InnerText);

                                    }
                                    else if (keyNode.Name == "minprice")
                                    {
                                        dbMinPrice = Convert.ToDouble(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "despos")
                                    {
                                        strDesPos1 = keyNode.InnerText;

                                    }
                                    else if (keyNode.Name == "despostype")
                                    {
                                        lDesPosType = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "step")
                                    {
                                        // An empty step element falls back to the task step, which
                                        // defaults to 5%.
                                        strschemestep1 = keyNode.InnerText;
                                        if (strschemestep1 == "")
                                        {
                                            strschemestep1 = strSchemestep;
                                        }
                                    }
                                }
                                // A target type of 1 is treated as 0, so PosCompare receives it as
                                // 0 and counts left and right slots as one combined list. A
                                // current type of 2 is treated as 1.
                                if (lDesPosType == 1)
                                {
                                    lDesPosType = 0;
                                }
                                if (lCurPosType == 2)
                                {
                                    lCurPosType = 1;
                                }
                                // An item without its own target uses the task-wide target.
                                if (strDesPos != "" && strDesPos1 == "")
                                {
                                    strDesPos1 = strDesPos;
                                }
                                // A missing price bound reads as 0. Anything below 0.01 counts as
                                // unset and takes the task-level bound.
                                if (dbMaxPrice < 0.01)
                                {
                                    dbMaxPrice = dbSchemeMaxPrice;
                                }
                                if (dbMinPrice < 0.01)
                                {
                                    dbMinPrice = dbSchemeMinPrice;
                                }

                                // With no target rank at all, the item is priced for maximum
                                // visibility by GetMaxView, and its returned item element is
                                // appended as is.
                                if (strDesPos1 == "")
                                {
                                    // curpos and date must be integers here. Empty or non-numeric
                                    // text throws, and GetScheme replaces the whole reply with an
                                    // Exception element.
                                    string strMaxView = GetMaxView(strschemestep1, str_group_account, strKeyword, strAreaid, strmediaid, strdate, Convert.ToInt32(strCurPos), lCurPosType, lLeftMaxPos, lRightMaxPos, strcurprice, dbMaxPrice, dbMinPrice, strunitrealid, strkeyrealid, strmatchtype);

                                    sbSchema.AppendFormat("{0}", strMaxView);
                                }
                                else
                                {

                                    long lTimeOut = 0;
                                    DateTime dtNow = DateTime.Now;
                                    // IsAdjusted as shown returns false, so this branch runs and
                                    // the timeout reply in the else is not produced.
                                    if (!IsAdjusted(str_group_account, strKeyword, strAreaid, strmediaid, Convert.ToInt32(strdate), out lTimeOut))
                                    {
                                        double dbNewPrice = 0;
                                        string strStep = "";
                                        float fNewPrice1 = 0;
                                        // PosCompare returns 0 (hold), 1 (lower), -1 (raise) or 2
                                        // (use fNewPrice). It also sets strStep from how far the
                                        // current rank is from the target.
                                        long lType = PosCompare(strCurPos, lCurPosType, strDesPos1, lDesPosType, lLeftMaxPos, lRightMaxPos, out strStep, strcurprice, str_group_account, strKeyword, strAreaid, strmediaid, Convert.ToInt32(strdate), out fNewPrice1);
                                        // An item step of "0" or empty gives way to PosCompare's
                                        // distance-based step, for example 9% when two ranks away.
                                        if (strschemestep1 == "0" || strschemestep1 == "")
                                        {
                                            strschemestep1 = strStep;
                                        }
                                        switch (lType)
                                        {
                                            // The item is already inside its target. A fixed 4%
                                            // step is used, or 30% when the left and right lists
                                            // together hold only one slot. GetLRPrice in mode 0
                                            // returns 0 unless the keyword sits at rank 1 with
                                            // target 1 for the second time in a row, so most holds
                                            // end with price 0 and a pos cause.
                                            case 0:
                                                strschemestep1 = "4%";
                                                if ((lLeftMaxPos + lRightMaxPos) == 1)
                                                {
                                                    strschemestep1 = "30%";
                                                }
                                                dbNewPrice = GetLRPrice(strcurprice, strschemestep1, 0, str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, strDesPos1, Convert.ToInt32(strdate), lCurPosType, lDesPosType);
                                                // A cut that falls below the minimum goes back to
                                                // the current price, capped at the minimum. For
                                                // example, current 1.00, min 0.98 and cut 0.96 gives
                                                // 0.98, while current 0.90 stays at 0.90.
                                                if (dbNewPrice < dbMinPrice && dbNewPrice > 0.01)
                                                {
                                                    dbNewPrice = Convert.ToDouble(strcurprice);
                                                    if (dbNewPrice > dbMinPrice)
                                                    {
                                                        dbNewPrice = dbMinPrice;
                                                    }

                                                }
                                                break;
                                            case 1:
                                                // Lowers the price by the step. With step 6%, 1.00
                                                // becomes 0.94, subject to the same minimum handling
                                                // as above.
                                                dbNewPrice = GetPrice(strcurprice, strschemestep1, -1, str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, strDesPos1, Convert.ToInt32(strdate));
                                                if (dbNewPrice < dbMinPrice)
                                                {
                                                    dbNewPrice = Convert.ToDouble(strcurprice);
                                                    if (dbNewPrice > dbMinPrice)
                                                    {
                                                        dbNewPrice = dbMinPrice;
                                                    }
                                                }
                                                if (dbNewPrice != Convert.ToDouble(strcurprice))
                                                {
                                                    // Stores the pre-change price with direction 2
                                                    // (down) so a later raise within 1800 time units can
                                                    // average back toward it.
                                                    SetLastPrice(str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, Convert.ToInt32(strdate), (float)Convert.ToDouble(strcurprice), 2);
                                                }

                                                break;
                                            case -1:
                                                // A raise happens only while the current price is
                                                // below the maximum. Otherwise the price is kept and
                                                // the reply cause is maxprice.
                                                if (Convert.ToDouble(strcurprice) < dbMaxPrice)
                                                {
                                                    // With step 9%, 1.00 becomes 1.09, and with a
                                                    // maximum of 1.05 it becomes 1.05 on the next line.
                                                    dbNewPrice = GetPrice(strcurprice, strschemestep1, 1, str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, strDesPos1, Convert.ToInt32(strdate));
                                                    if (dbNewPrice > dbMaxPrice)
                                                    {
                                                        dbNewPrice = dbMaxPrice;
                                                    }
                                                    if (dbNewPrice != Convert.ToDouble(strcurprice))
                                                    {
                                                        // Direction 1 marks a raise, which a later cut
                                                        // within 1800 time units uses for averaging.
                                                        SetLastPrice(str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, Convert.ToInt32(strdate), (float)Convert.ToDouble(strcurprice), 1);
                                                    }

                                                }
                                                else
                                                {
                                                    dbNewPrice = Convert.ToDouble(strcurprice);
                                                }
                                                break;
                                            // Uses the price PosCompare computed from history or
                                            // by averaging. The result is kept within the bounds
                                            // without crossing back over the current price, and
                                            // lType is changed to 3 (raise) or 4 (lower) so the
                                            // cause below can be chosen.
                                            case 2:
                                                dbNewPrice = fNewPrice1;
                                                if (dbNewPrice > Convert.ToDouble(strcurprice))
                                                {
                                                    if (dbNewPrice > dbMaxPrice)
                                                    {
                                                        dbNewPrice = dbMaxPrice;
                                                        // If the current price is already above the maximum,
                                                        // this keeps it rather than cutting during a raise.
                                                        if (dbNewPrice < Convert.ToDouble(strcurprice))
                                                        {
                                                            dbNewPrice = Convert.ToDouble(strcurprice);
                                                        }
                                                    }
                                                    lType = 3;
                                                }
                                                else if (dbNewPrice < Convert.ToDouble(strcurprice))
                                                {
                                                    if (dbNewPrice < dbMinPrice)
                                                    {
                                                        dbNewPrice = Convert.ToDouble(strcurprice);
                                                        if (dbNewPrice > dbMinPrice)
                                                        {
                                                            dbNewPrice = dbMinPrice;
                                                        }
                                                    }
                                                    lType = 4;
                                                }
                                                if (dbNewPrice > Convert.ToDouble(strcurprice))
                                                {
                                                    SetLastPrice(str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, Convert.ToInt32(strdate), (float)Convert.ToDouble(strcurprice), 1);
                                                }
                                                else if (dbNewPrice < Convert.ToDouble(strcurprice))
                                                {
                                                    SetLastPrice(str_group_account, strKeyword, strAreaid, strmediaid, strCurPos, Convert.ToInt32(strdate), (float)Convert.ToDouble(strcurprice), 2);
                                                }
                                                break;
                                        }
                                        // A positive, changed price is sent. An unchanged price or
                                        // 0 is sent at the current price with a cause that depends
                                        // on lType. A negative price matches neither branch and
                                        // the item is left out.
                                        if (dbNewPrice != Convert.ToDouble(strcurprice) && dbNewPrice > 0)
                                        {
                                            sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype></item>",
                                                strKeyword,
                                                dbNewPrice,
                                                strunitrealid,
                                                strkeyrealid,
                                                strmatchtype);
                                        }
                                        else if (dbNewPrice == Convert.ToDouble(strcurprice) || dbNewPrice == 0)
                                        {
                                            // lType 2 is not listed, so a case-2 price equal to
                                            // the current price produces no item element.
                                            if (lType == 0)
                                            {
                                                sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>pos</cause></item>",
                                                strKeyword,
                                                strcurprice,
                                                strunitrealid,
                                                strkeyrealid,
                                                strmatchtype);
                                            }
                                            else if (lType == -1 || lType == 3)
                                            {
                                                sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>maxprice</cause></item>",
                                                strKeyword,
                                                strcurprice,
                                                strunitrealid,
                                                strkeyrealid,
                                                strmatchtype);
                                            }
                                            else if (lType == 1 || lType == 4)
                                            {
                                                sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>minprice</cause></item>",
                                                strKeyword,
                                                strcurprice,
                                                strunitrealid,
                                                strkeyrealid,
                                                strmatchtype);
                                            }
                                        }
                                    }
                                    else
                                    {

                                        sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>timeout</cause></item>",
                                            strKeyword,
                                            strcurprice,
                                            strunitrealid,
                                            strkeyrealid,
                                            strmatchtype);
                                    }


                                }

                            }
                        }
                    }

                }
            }
            // The opening tag was appended at the start, so the length is non-zero here and the
            // closing tag is added.
            if (sbSchema.Length > 0)
            {
                sbSchema.Append("</keylist>");
            }
            return sbSchema.ToString();
        }

        /// <summary>
        /// Records the price a keyword had before a move, together with its rank, time and
        /// direction (1 = raised, 2 = lowered as used by the callers), in PosTimeOut.dictLast. An
        /// existing entry for the same four-part key is updated field by field; otherwise a new
        /// entry is added.
        /// </summary>
        public void SetLastPrice(string strUser, string strkeyword, string strareaid, string strmediaid,
            string strcurpos, long lTime, float dbCurPrice, long lType)
        {
            // The "user:keyword:area:media" key must match the format built in GetPrice,
            // GetLRPrice and PosCompare, or those methods will not find the record.
            string str = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);
            if (PosTimeOut.dictLast.ContainsKey(str))
            {
                LastPosPrice lPP1 = PosTimeOut.dictLast[str];
                lPP1.fPrice = dbCurPrice;
                // strcurpos must be an integer string, or this throws before anything is stored.
                lPP1.lPos = Convert.ToInt32(strcurpos);
                lPP1.lTime = lTime;
                lPP1.lType = lType;
                return;
            }
            LastPosPrice lPP = new LastPosPrice();
            lPP.fPrice = dbCurPrice;
            lPP.lPos = Convert.ToInt32(strcurpos);
            lPP.lTime = lTime;
            lPP.lType = lType;
            PosTimeOut.dictLast.Add(str, lPP);

        }

        /// <summary>
        /// Computes a stepped price like GetPrice. When lType is 0, the first-place cut
        /// additionally requires the current and target position types to agree: both 3, or both
        /// below 3. The signs of lType are +1 to raise, -1 to lower and 0 for the first-place hold
        /// check. A result of 0 means "no new price".
        /// </summary>
        public double GetLRPrice(string strPirce, string strep, long lType, string strUser, string strkeyword,
           string strareaid, string strmediaid, string strcurpos, string strDesPos, long lTime, long lCurType, long lDesType)
        {
            double dbNewPrice = 0;

            double dbCurPrice = Convert.ToDouble(strPirce);
            long lCurPos = 0;
            if (strcurpos != "")
            {
                lCurPos = Convert.ToInt32(strcurpos);
            }

            long lDesPos = 0;

            if (strDesPos != "")
            {
                // A target may be a single rank "3" or a range "2-4". Only the first number is
                // used here, so "2-4" gives 2.
                string[] strdesspos = strDesPos.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                lDesPos = Convert.ToInt32(strdesspos[0]);
                if (strdesspos.Length > 1)
                {
                    Convert.ToInt32(strdesspos[1]);
                }
            }

            if (lType != 0)
            {
                // Any move toward target 1 resets the consecutive first-place counter, so the next
                // hold cycle starts counting from zero again.
                if (lDesPos == 1)
                {

                    string strTimerKey = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);
                    if (PosTimeOut.dictASPos.ContainsKey(strTimerKey))
                    {
                        PosTimeOut.dictASPos[strTimerKey] = 0;
                    }
                }
                // IndexOf('%') > 0 treats "5%" as a percentage. Text without %, such as "0.2", is
                // an absolute amount, while "%5" is parsed as a number and throws.
                if (strep.IndexOf('%') > 0)
                {
                    string[] strArr = strep.Split("%".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // With current price 1.00 and step 6%, lType 1 gives 1.06 and lType -1 gives
                    // 0.94.
                    dbNewPrice = dbCurPrice + dbCurPrice * (Convert.ToDouble(strArr[0]) / 100) * lType;
                    if (lType > 0)
                    {
                        // A raise moves by at least 0.01. With current 0.10 and step 5%, the
                        // computed 0.105 becomes 0.11.
                        if (dbNewPrice - dbCurPrice < 0.01)
                        {
                            dbNewPrice = dbCurPrice + 0.01;
                        }
                    }
                }
                else
                {
                    dbNewPrice = dbCurPrice + (Convert.ToDouble(Convert.ToDouble(strep))) * lType;
                }

                if (lTime > 0)
                {
                    string str = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);

                    if (PosTimeOut.dictLast.ContainsKey(str))
                    {
                        LastPosPrice lPP = PosTimeOut.dictLast[str];
                        // If the last recorded move went the opposite way less than 1800 time
                        // units ago, the price goes halfway back to that move's starting price.
                        // For example, after a raise from 1.00 to 1.20, a cut now gives 1.10.
                        if ((lTime - lPP.lTime) < 1800 && ((lType == 1 && lPP.lType == 2) || (lType == -1 && lPP.lType == 1)))
                        {
                            dbNewPrice = (dbCurPrice + lPP.fPrice) / 2;
                        }
                    }
                }
            }
            else
            {
                // Mode 0 acts only when both the current rank and the target rank are 1.
                if (lCurPos == 1 && lCurPos == lDesPos)
                {
                    if ((lCurType == 3 && lDesType == 3) || (lCurType < 3 && lDesType < 3))
                    {
                        string str = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);
                        // The first hit only starts the counter at 1 and returns 0. The second and
                        // later hits cut the price by one step, for example 2.00 at 4% gives 1.92.
                        if (!PosTimeOut.dictASPos.ContainsKey(str))
                        {
                            PosTimeOut.dictASPos.Add(str, 1);

                        }
                        else
                        {
                            long iasPos2 = PosTimeOut.dictASPos[str];
                            iasPos2++;
                            PosTimeOut.dictASPos[str] = iasPos2;
                            if (iasPos2 > 1)
                            {
                                if (strep.IndexOf('%') > 0)
                                {
                                    string[] strArr = strep.Split("%".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                    dbNewPrice = dbCurPrice - dbCurPrice * (Convert.ToDouble(strArr[0]) / 100);
                                }
                                else
                                {
                                    dbNewPrice = dbCurPrice - (Convert.ToDouble(Convert.ToDouble(strep)));
                                }
                            }
                        }
                    }
                }

            }

            return dbNewPrice;

        }

        /// <summary>
        /// Moves a price up (lType 1) or down (lType -1) by a percentage or absolute step, and
        /// undoes a recent opposite move by averaging. With lType 0 it handles the repeated
        /// first-place cut tracked in dictASPos. Callers that pass empty identity strings, a target
        /// of "0" and lTime 0 get a plain step calculation that neither reads nor writes shared
        /// state. A result of 0 means "no new price".
        /// </summary>
        public double GetPrice(string strPirce, string strep, long lType, string strUser, string strkeyword,
            string strareaid, string strmediaid, string strcurpos, string strDesPos, long lTime)
        {
            double dbNewPrice = 0;

            double dbCurPrice = Convert.ToDouble(strPirce);
            long lCurPos = 0;
            if (strcurpos != "")
            {
                lCurPos = Convert.ToInt32(strcurpos);
            }

            long lDesPos = 0;

            if (strDesPos != "")
            {
                // As in GetLRPrice, only the first number of a "min-max" target is used.
                string[] strdesspos = strDesPos.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                lDesPos = Convert.ToInt32(strdesspos[0]);
                if (strdesspos.Length > 1)
                {
                    Convert.ToInt32(strdesspos[1]);
                }
            }

            if (lType != 0)
            {
                // Moving toward target 1 clears the consecutive first-place counter for this key.
                if (lDesPos == 1)
                {

                    string strTimerKey = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);
                    if (PosTimeOut.dictASPos.ContainsKey(strTimerKey))
                    {
                        PosTimeOut.dictASPos[strTimerKey] = 0;
                    }
                }
                if (strep.IndexOf('%') > 0)
                {
                    string[] strArr = strep.Split("%".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // The price changes by the given percentage of itself, in the direction of
                    // lType. For example, 2.00 at 5% down gives 1.90.
                    dbNewPrice = dbCurPrice + dbCurPrice * (Convert.ToDouble(strArr[0]) / 100) * lType;
                    if (lType > 0)
                    {
                        // A raise is at least 0.01, so low prices still move.
                        if (dbNewPrice - dbCurPrice < 0.01)
                        {
                            dbNewPrice = dbCurPrice + 0.01;
                        }
                    }
                }
                else
                {
                    dbNewPrice = dbCurPrice + (Convert.ToDouble(Convert.ToDouble(strep))) * lType;
                }

                if(lTime > 0)
                {
                    string str = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);

                    if (PosTimeOut.dictLast.ContainsKey(str))
                     {
                         LastPosPrice lPP = PosTimeOut.dictLast[str];
                        // Averages back toward the previous move's starting price only when that
                        // move was in the opposite direction and less than 1800 time units ago.
                        if((lTime - lPP.lTime <1800)&&((lType == 1 && lPP.lType == 2)||(lType == -1 && lPP.lType == 1)))
                        {
                            dbNewPrice = (dbCurPrice + lPP.fPrice) / 2;
                            if (lType == -1)
                            {
                                // If the averaged cut is smaller than 0.01, the plain percentage
                                // step is used instead. For example, current 1.00 and last 0.99
                                // average to 0.995, so a 6% step gives 0.94. With an absolute
                                // step, the small average stays.
                                if (dbNewPrice - dbCurPrice > -0.01)
                                {
                                    if (strep.IndexOf('%') > 0)
                                    {
                                        string[] strArr = strep.Split("%".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                        dbNewPrice = dbCurPrice + dbCurPrice * (Convert.ToDouble(strArr[0]) / 100) * lType;
                                    }
                                }
                            }
                            else if (lType == 1)
                            {
                                // The same rule for raises: an averaged raise of less than 0.01 is
                                // replaced by the percentage step.
                                if (dbNewPrice - dbCurPrice < 0.01)
                                {
                                    if (strep.IndexOf('%') > 0)
                                    {
                                        string[] strArr = strep.Split("%".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                        dbNewPrice = dbCurPrice + dbCurPrice * (Convert.ToDouble(strArr[0]) / 100) * lType;
                                    }
                                }
                            }
                        }
                     }
                }
            }
            else
            {
                // Mode 0 only acts when both the current rank and the target rank are 1. The first
                // hit starts the counter and returns 0, and later consecutive hits cut by one
                // step.
                if (lCurPos == 1 && lCurPos == lDesPos)
                {
                    string str = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);
                    if (!PosTimeOut.dictASPos.ContainsKey(str))
                    {
                        PosTimeOut.dictASPos.Add(str, 1);

                    }
                    else
                    {
                        long iasPos2 = PosTimeOut.dictASPos[str];
                        iasPos2++;
                        PosTimeOut.dictASPos[str] = iasPos2;
                        if (iasPos2 > 1)
                        {
                            if (strep.IndexOf('%') > 0)
                            {
                                string[] strArr = strep.Split("%".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                dbNewPrice = dbCurPrice - dbCurPrice * (Convert.ToDouble(strArr[0]) / 100);
                            }
                            else
                            {
                                dbNewPrice = dbCurPrice - (Convert.ToDouble(Convert.ToDouble(strep)));
                            }
                        }
                    }
                }

            }

            return dbNewPrice;

        }

        /// <returns>
        /// 1：需要下降
        /// 0：不用调整
        /// -1：需要上升
        /// 2：按 fNewPrice 调整，fNewPrice 是计算好的价格
        /// </returns>
        public long PosCompare(string strcurpos, long lCurPosType, string strDesPos, long lDesPosType, long lLeftMaxPos, long lRightMaxPos, out string strStep, string strcurprice, string strUser, string strkeyword, string strareaid, string strmediaid, long lTime, out float fNewPrice)
        {
            // The same four-part key SetLastPrice writes, so this can see the keyword's last
            // recorded move.
            string strKey = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);
            fNewPrice = 0;
            long lCurPos = Convert.ToInt32(strcurpos);
            // The target may be "n" or "min-max". A single number makes min and max equal. An
            // empty target makes strdespos empty and indexing it throws.
            string[] strdespos = strDesPos.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            long lDesMinPos = Convert.ToInt32(strdespos[0]);
            long lDesMaxPos = lDesMinPos;

            if (strdespos.Length >= 2)
            {
                lDesMaxPos = Convert.ToInt32(strdespos[1]);
            }

            long lFlag = 0;
            strStep = "5%";
            // Rank 0 means the keyword has no current position, so the answer is to raise with the
            // default 5% step.
            if (lCurPos == 0)
            {
                return -1;
            }
            long lRightOrLeftPos = 0;

            // With target type 0, ranks are counted over the left and right lists combined. A
            // right-list rank is shifted past the left list: with 4 left slots, right rank 2
            // becomes 6, and the last combined slot is 4 + 8 = 12 when there are 8 right slots.
            if (lDesPosType == 0)
            {
                lRightOrLeftPos = (lLeftMaxPos + lRightMaxPos);
                if (lCurPosType == 3)
                {
                    lCurPos = lCurPos + lLeftMaxPos;
                }
            }
            else if (lDesPosType == 1)
            {
                // With target type 1 and a left-list current rank, the left-list size is the last
                // slot. With a right-list current rank, the rank is shifted and the target is
                // capped at the left-list size.
                if (lCurPosType == 1)
                {
                    lRightOrLeftPos = lLeftMaxPos;
                }
                else if (lCurPosType == 3)
                {
                    lCurPos = lCurPos + lLeftMaxPos;
                    if (lDesMaxPos > lLeftMaxPos)
                    {
                        lDesMaxPos = lLeftMaxPos;
                        if (lDesMinPos > lDesMaxPos)
                        {
                            lDesMinPos = lDesMaxPos;
                        }
                    }
                    lRightOrLeftPos = (lLeftMaxPos + lRightMaxPos);
                }
            }
            else if (lDesPosType == 3)
            {
                lRightOrLeftPos = lRightMaxPos;
                if (lCurPosType == 1)
                {
                    lRightOrLeftPos = lLeftMaxPos + lRightMaxPos;
                    lDesMaxPos = lDesMaxPos + lLeftMaxPos;
                    lDesMinPos = lDesMinPos + lLeftMaxPos;
                }

            }

            // Inside the target range the answer is hold (0). The one exception is an exact
            // single-rank target on the last available slot: that returns lower with a 6% step
            // unless the last recorded move was a raise.
            if (lCurPos <= lDesMaxPos && lCurPos >= lDesMinPos)
            {
                if (lCurPos == lRightOrLeftPos && lDesMaxPos == lDesMinPos)
                {
                    if (PosTimeOut.dictLast.ContainsKey(strKey))
                    {
                        LastPosPrice lPP = PosTimeOut.dictLast[strKey];
                        if (lPP.lType == 1)
                        {
                            return 0;
                        }
                    }
                    strStep = "6%";
                    return 1;
                }
                return 0;
            }

            // A larger rank number than the target is a worse position (flag 1, raise). A smaller
            // one is a better position than needed (flag 2, lower).
            if (lCurPos > lDesMaxPos)
            {
                lFlag = 1;

            }
            else if (lCurPos < lDesMinPos)
            {
                lFlag = 2;
            }

            // A target beyond the last available slot is pulled back to that slot. With 8 slots, a
            // target of 10-12 becomes 8-8.
            if (lDesMinPos > lRightOrLeftPos)
            {
                lDesMinPos = lRightOrLeftPos;
                if (lDesMaxPos > lDesMinPos)
                {
                    lDesMaxPos = lDesMinPos;
                }

            }
            if (lFlag == 1)
            {
                // The raise step grows with the gap: 1 rank gives 6%, 2 gives 9%, 3 gives 15% and
                // 4 gives 20%.
                if ((lCurPos - lDesMaxPos) == 1)
                {
                    strStep = "6%";
                }
                else if ((lCurPos - lDesMaxPos) == 2)
                {
                    strStep = "9%";
                }
                else if ((lCurPos - lDesMaxPos) == 3)
                {
                    strStep = "15%";
                }
                else if ((lCurPos - lDesMaxPos) == 4)
                {
                    strStep = "20%";
                }
                else if ((lCurPos - lDesMaxPos) > 4)
                {

                    if (PosTimeOut.dictLast.ContainsKey(strKey))
                    {
                        LastPosPrice lPP = PosTimeOut.dictLast[strKey];
                        // When the rank is more than 4 below the target and the last recorded
                        // starting price is not at least 0.011 above the current price, the answer
                        // is a 20% raise.
                        if (lPP.fPrice - (float)Convert.ToDouble(strcurprice) < 0.011)
                        {
                            strStep = "20%";
                            return -1;
                        }
                        // A cut less than 1800 time units ago is undone halfway. A cut from 1.50
                        // to 1.20 gives a new price of 1.35.
                        if (lTime - lPP.lTime < 1800 && (lPP.lType == 2))
                        {
                            fNewPrice = ((float)Convert.ToDouble(strcurprice) + lPP.fPrice) / 2f;
                            return 2;
                        }
                    }
                    // Looks up the historical price near this time of day within a 7200-unit
                    // window. The target is passed as (min, max) into parameters named iMaxPos and
                    // iMinPos, and GetFitPos tests iMaxPos <= pos <= iMinPos, so the test is still
                    // min <= pos <= max.
                    fNewPrice = GetMaxFitPrice(strUser, strkeyword, strareaid, strmediaid, strcurprice, lDesMinPos, lDesMaxPos, lTime, 7200);

                    // A historical price above the current one is used, but never more than three
                    // times the current price. Current 0.50 with history 2.00 gives 1.50. The
                    // values -1 (loading), -2 (no history) and 0 (no match) fall through to a 20%
                    // raise.
                    if (fNewPrice > (float)Convert.ToDouble(strcurprice))
                    {
                        if (fNewPrice / (float)Convert.ToDouble(strcurprice) > 3f)
                        {
                            fNewPrice = (float)Convert.ToDouble(strcurprice) * 3f;
                        }
                        return 2;
                    }
                    else
                    {
                        strStep = "20%";
                    }


                }

                return -1;
            }
            else if (lFlag == 2)
            {
                // At first place while the target is lower down, the code first tries halfway back
                // toward a recent raise. It then tries a historical price within 1800 units that
                // is below the current price, kept at no less than half the current price: current
                // 2.00 with history 0.80 gives 1.00.
                if (lCurPos == 1)
                {
                    if (PosTimeOut.dictLast.ContainsKey(strKey))
                    {
                        LastPosPrice lPP = PosTimeOut.dictLast[strKey];
                        if (lTime - lPP.lTime < 1800 && lPP.lType == 1)
                        {
                            fNewPrice = ((float)Convert.ToDouble(strcurprice) + lPP.fPrice) / 2f;
                            return 2;
                        }
                    }
                    fNewPrice = GetMaxFitPrice(strUser, strkeyword, strareaid, strmediaid, strcurprice, lDesMinPos, lDesMaxPos, lTime, 1800);
                    if (fNewPrice > 0 && fNewPrice < (float)Convert.ToDouble(strcurprice))
                    {
                        if (fNewPrice / (float)Convert.ToDouble(strcurprice) < 0.5)
                        {
                            fNewPrice = (float)(Convert.ToDouble(strcurprice) * 0.5);
                        }
                        return 2;
                    }
                    // Otherwise the cut step follows the gap to the target: 1 rank gives 6%, 2
                    // gives 9%, 3 gives 15%, and 4 or more gives 20%.
                    if ((lDesMinPos - lCurPos) == 1)
                    {
                        strStep = "6%";
                    }
                    else if ((lDesMinPos - lCurPos) == 2)
                    {
                        strStep = "9%";
                    }
                    else if ((lDesMinPos - lCurPos) == 3)
                    {
                        strStep = "15%";
                    }
                    else if ((lDesMinPos - lCurPos) >= 4)
                    {
                        strStep = "20%";
                    }

                }
                else
                {
                    if ((lDesMinPos - lCurPos) == 1)
                    {
                        strStep = "6%";
                    }
                    else if ((lDesMinPos - lCurPos) == 2)
                    {
                        strStep = "9%";
                    }
                    else if ((lDesMinPos - lCurPos) == 3)
                    {
                        strStep = "15%";
                    }
                    else if ((lDesMinPos - lCurPos) >= 4)
                    {
                        strStep = "20%";
                    }

                }

                // Every flag-2 path that did not return a computed price ends as lower (1) with
                // the chosen step.
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Finds a past price that achieved the wanted rank at about the same time of day. It
        /// returns -1 while UpdateHistory is loading (lflag is 1), -2 when the key has no history,
        /// and otherwise GetFitPos's result, which is 0 when nothing matches.
        /// </summary>
        public float GetMaxFitPrice(string strUser, string strkeyword, string strareaid, string strmediaid, string strcurprice, long iMaxPos, long iMinPos, long lTime, long lStep)
        {
            if (PosTimeOut.lflag == 1)
            {
                return -1;
            }
            // History keys use the same four-part format, but UpdateHistory builds the area and
            // media parts from parsed integers, so the XML values must be written the same way
            // ("1", not "01") for a lookup to succeed.
            string strKey = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyword, strareaid, strmediaid);

            List<LastPosPrice> pricelist = null;
            if (PosTimeOut.dicthistoryLast.ContainsKey(strKey))
            {
                pricelist = PosTimeOut.dicthistoryLast[strKey];
                float fFitPrice = GetFitPos(pricelist, lTime, lStep, iMaxPos, iMinPos);
                return fFitPrice;
            }

            return -2;
        }

        /// <summary>
        /// Moves lTime back by PosTimeOut.lDay days to the same moment on the reference day. It
        /// collects entries within lStep of that moment whose rank matches, then returns the price
        /// of the entry closest in time, or 0 if none matches. With lTime 1,000,000, lDay 1 and
        /// lStep 1800, the window is 911,801 to 915,399.
        /// </summary>
        public float GetFitPos(List<LastPosPrice> pricelist, long lTime, long lStep, long iMaxPos, long iMinPos)
        {
            long lday = PosTimeOut.lDay;
            long ltimetmp = lTime - lday * 24 * 3600;

            List<LastPosPrice> tmpprice = new List<LastPosPrice>();
            int icount = pricelist.Count;
            for (int i = 0; i < icount; i++)
            {
                if (Math.Abs(pricelist.ElementAt(i).lTime - ltimetmp) < lStep)
                {
                    bool bType = false;
                    // A positive second bound means a rank range check. A bound of 0 or less means
                    // an exact match against the first bound.
                    if (iMinPos > 0)
                    {
                        if (pricelist.ElementAt(i).lPos >= iMaxPos && pricelist.ElementAt(i).lPos <= iMinPos)
                        {
                            bType = true;
                        }
                    }
                    else if (pricelist.ElementAt(i).lPos == iMaxPos)
                    {
                        bType = true;
                    }
                    if (bType)
                    {
                        LastPosPrice lpp = new LastPosPrice();
                        // The temporary record reuses lTime to hold the distance from the
                        // reference moment rather than a timestamp.
                        lpp.lTime = Math.Abs(pricelist.ElementAt(i).lTime - ltimetmp);
                        lpp.fPrice = pricelist.ElementAt(i).fPrice;
                        tmpprice.Add(lpp);
                    }
                }
                else
                {
                    // Stops at the first entry beyond the window, which assumes the list is in
                    // ascending time order, as UpdateHistory's ORDER BY sdate produces.
                    if (pricelist.ElementAt(i).lTime - ltimetmp > 0)
                    {
                        break;
                    }
                }
            }

            // Starting the best distance at one day means any entry inside the window, at most
            // 7200 away, can win. Ties keep the earlier entry.
            long ltimeempty = 24 * 3600;
            float fPrice = 0;
            for (int i = 0; i < tmpprice.Count; i++)
            {
                if (tmpprice.ElementAt(i).lTime < ltimeempty)
                {
                    ltimeempty = tmpprice.ElementAt(i).lTime;
                    fPrice = tmpprice.ElementAt(i).fPrice;
                }
            }

            return fPrice;
        }

        /// <summary>
        /// 定时更新历史出城数据
        /// </summary>
        /// <returns></returns>
        public string UpdateHistory()
        {
            try
            {
                // While this is 1, GetMaxFitPrice returns -1 instead of reading lists that are
                // being filled.
                PosTimeOut.lflag = 1;
                DateTime edate = new DateTime();
                DateTime bdate = new DateTime();
                // On Monday and Saturday the reference day is a week back, otherwise yesterday.
                // lDay tells GetFitPos how far to shift request times to land on that day.
                if (DateTime.Now.DayOfWeek == DayOfWeek.Monday || DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
                {
                    edate = DateTime.Now.AddDays(-7);
                    PosTimeOut.lDay = 7;
                }
                else
                {
                    edate = DateTime.Now.AddDays(-1);
                    PosTimeOut.lDay = 1;
                }
                // bdate is the day after the reference day, so the query selects rows strictly
                // between the two formatted dates, covering only the reference day.
                bdate = edate.AddDays(1);
                // The history table name carries the current year and month numbers without zero
                // padding. Rows are limited to those whose reason equals the literal in the query,
                // and are joined to campaign, group and keyword tables to obtain the keyword name.
                // sdate is returned as a seconds count.
                string strOldSql = "select a.username,a.searchengine,a.areaid,a.pos,a.oldprc,(UNIX_TIMESTAMP(a.sdate) - UNIX_TIMESTAMP(date_format('1970-1-1','%Y%m%d'))) as sdate,t.name from (select username,searchengine,areaid,pos,oldprc,sdate,b.id as planid,c.id as unitid,keyid from t_historyprice_{0}_{1} a,t_campaign b , t_group c where reason = '已达标' and sdate > date_format('{2}-{3}-{4}','%Y%m%d') and sdate < date_format('{5}-{6}-{7}','%Y%m%d') and a.planid=b.realid and a.unitid=c.realid ) a , t_keyword t where a.planid=t.campaignid and a.unitid=t.groupid and a.keyid = t.realid order by sdate";
                string strSql = string.Format(strOldSql, DateTime.Now.Year,
                    DateTime.Now.Month,
                    edate.Year,
                    edate.Month,
                    edate.Day,
                    bdate.Year,
                    bdate.Month,
                    bdate.Day);
                DataSet dd = GetDataMySQL.GetDataSet(strSql);
                foreach (DataRow ddr in dd.Tables[0].Rows)
                {
                    string strUser = ddr[0].ToString();
                    int iSearchEngine = int.Parse(ddr[1].ToString());
                    int iArea = int.Parse(ddr[2].ToString());
                    int iPos = int.Parse(ddr[3].ToString());
                    double fDoublePrice = Convert.ToDouble(ddr[4].ToString());
                    // The seconds value must fit in an Int32, or Convert.ToInt32 throws.
                    long lTime = Convert.ToInt32(ddr[5].ToString());
                    string strkeyName = ddr[6].ToString();

                    // The key is built as "user:keyword:area:engine", in the same order as the
                    // keys PosCompare passes to GetMaxFitPrice.
                    string strKeyVal = string.Format("{0}:{1}:{2}:{3}", strUser, strkeyName, iArea, iSearchEngine);

                    List<LastPosPrice> prices = null;
                    // Each row is appended to the key's list. Because rows arrive ordered by
                    // sdate, each list grows in time order, which GetFitPos's early break depends
                    // on.
                    if (PosTimeOut.dicthistoryLast.ContainsKey(strKeyVal))
                    {
                        prices = PosTimeOut.dicthistoryLast[strKeyVal];
                    }
                    else
                    {
                        prices = new List<LastPosPrice>();
                        PosTimeOut.dicthistoryLast[strKeyVal] = prices;
                    }
                    LastPosPrice lPP = new LastPosPrice();
                    lPP.fPrice = (float)fDoublePrice;
                    lPP.lPos = iPos;
                    lPP.lTime = lTime;
                    prices.Add(lPP);
                }

                PosTimeOut.lflag = 0;

                return "OK";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// As shown, both the try and the catch set lInerTime to 0 and return false, so every
        /// caller treats each keyword as not yet adjusted and computes a price.
        /// </summary>
        public bool IsAdjusted(string strUser, string strkeyword, string strareaid, string strmediaid, long lTime, out long lInerTime)
        {

            try
            {
                lInerTime = 0;
                return false;
            }
            catch (Exception)
            {
                lInerTime = 0;
                return false;
            }
        }



        /// <summary>
        /// Prices keywords toward a target cost per click. It reads task-wide bounds, click counts,
        /// cost and the desired and current CPC, then builds a CPCItem per keylist item. Items are
        /// moved by step toward curcpc, or, when fitting is off or changes nothing, a random 1–5%
        /// raise is given to most items. Changed items are sorted and the first 1000 are written
        /// with old and new prices.
        /// </summary>
        public string GetSchemeCPC(string strXml)
        {
            StringBuilder sbSchema = new StringBuilder();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(strXml);
            XmlNode node = doc.SelectSingleNode("task");
            if (node == null)
                return sbSchema.ToString();

            string strDesPos = "";
            string str_group_account = "";
            string strmediaid = "";
            int iClick0 = 0, iClick1 = 0, iClick2 = 0, iClick3 = 0;
            int iFirst = 0, iCost = 0;
            double dbSchemeMaxPrice = 0;
            double dbSchemeMinPrice = 0;
            double descpc = 0;
            double curcpc = 0;
            string strSchemestep = "5%";

            sbSchema.AppendFormat("<keylist>");
            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {

                foreach (XmlNode xmlItem in rootnode.ChildNodes)
                {
                    if (xmlItem.Name == "despos")
                    {
                        strDesPos = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "account")
                    {
                        str_group_account = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "mediaid")
                    {
                        strmediaid = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "maxprice")
                    {
                        // Task-level numbers are read only when the text is non-empty. A missing
                        // value keeps 0 here instead of throwing as in GetSchemePos.
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            dbSchemeMaxPrice = Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "minprice")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            dbSchemeMinPrice = Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "step")
                    {
                        strSchemestep = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "isfirst")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            // isfirst and the click counts are parsed as doubles and truncated, so
                            // "3.7" becomes 3.
                            iFirst = (int)Convert.ToDouble(xmlItem.InnerText);
                        }

                    }
                    else if (xmlItem.Name == "click0")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            iClick0 = (int)Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "click1")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            iClick1 = (int)Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "click2")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            iClick2 = (int)Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "click3")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            iClick3 = (int)Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "cost")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            // cost must be an integer string; text such as "1.5" throws here.
                            iCost = Convert.ToInt32(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "descpc")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            descpc = Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                    else if (xmlItem.Name == "curcpc")
                    {
                        if (xmlItem.InnerText != null && xmlItem.InnerText != "")
                        {
                            curcpc = Convert.ToDouble(xmlItem.InnerText);
                        }
                    }
                }

            }

            // If the current CPC is already at or below a positive desired CPC, the reply is just
            // the state element 102 and no keylist is built.
            if (descpc > 0 && curcpc <= descpc)
            {
                return "<state>102</state>";
            }

            bool bFitPrice = true;
            // Fitting is turned off for a task that is not first, has a click pattern IsValidClick
            // accepts, and has zero cost. Such tasks go straight to the random-raise path.
            if (iFirst == 0 && IsValidClick(iClick0, iClick1, iClick2, iClick3) && iCost == 0)
            {
                bFitPrice = false;
            }

            List<CPCItem> lCPCItem = new List<CPCItem>();
            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {
                foreach (XmlNode fstnode in rootnode.ChildNodes)
                {
                    if (fstnode.Name == "keylist")
                    {
                        foreach (XmlNode snnode in fstnode.ChildNodes)
                        {
                            if (snnode.Name == "item")
                            {
                                CPCItem cpi = new CPCItem();
                                foreach (XmlNode keyNode in snnode.ChildNodes)
                                {

                                    if (keyNode.Name == "keyword")
                                    {
                                        cpi.strkeyword = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "curpos")
                                    {
                                        cpi.lCurPos = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "date")
                                    {
                                        cpi.lTime = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "curprice")
                                    {
                                        cpi.dbCurPrice = Convert.ToDouble(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "cpc")
                                    {
                                        cpi.dbCurCPC = Convert.ToDouble(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "areaid")
                                    {
                                        cpi.lAreaid = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "maxpos")
                                    {
                                        if (keyNode.InnerText != null && keyNode.InnerText != "")
                                        {
                                            cpi.lmaxpos = Convert.ToInt32(keyNode.InnerText);
                                        }
                                    }
                                    else if (keyNode.Name == "unitrealid")
                                    {
                                        cpi.strPara1 = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "keyrealid")
                                    {
                                        cpi.strPara2 = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "matchtype")
                                    {

                                        cpi.strPara3 = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "maxprice")
                                    {
                                        if (keyNode.InnerText != null && keyNode.InnerText != "")
                                        {
                                            cpi.dbMaxPrice = Convert.ToDouble(keyNode.InnerText);
                                        }
                                    }
                                    else if (keyNode.Name == "minprice")
                                    {
                                        if (keyNode.InnerText != null && keyNode.InnerText != "")
                                        {
                                            cpi.dbMinPrice = Convert.ToDouble(keyNode.InnerText);
                                        }
                                    }
                                }
                                // Item bounds below 0.01 fall back to the task-level bounds, as in
                                // the other schemes.
                                if (cpi.dbMaxPrice < 0.01)
                                {
                                    cpi.dbMaxPrice = dbSchemeMaxPrice;
                                }
                                if (cpi.dbMinPrice < 0.01)
                                {
                                    cpi.dbMinPrice = dbSchemeMinPrice;
                                }
                                // The step is not read from the XML in this loop, so an unset,
                                // empty or "0" step becomes 6%.
                                if (cpi.strstep == "0" || cpi.strstep == "" || cpi.strstep == null)
                                {
                                    cpi.strstep = "6%";
                                }

                                lCPCItem.Add(cpi);
                            }
                        }
                    }
                }
            }
            List<CPCItem> lRetCPCItem = new List<CPCItem>();
            if (bFitPrice)
            {
                foreach (CPCItem ci in lCPCItem)
                {
                    double dbCurprice = ci.dbCurPrice;
                    double dbNewPrice = dbCurprice;
                    // A bid below the current CPC is raised by the step, but only when the keyword
                    // is not already first, and never above curcpc. With curcpc 1.00, price 0.80
                    // and step 6%, the result is 0.848.
                    if (dbCurprice < curcpc)
                    {
                        int ipos = (int)ci.lCurPos;
                        if (ipos > 1)
                        {
                            dbNewPrice = GetPrice(ci.dbCurPrice.ToString(), ci.strstep, 1, "", "", "", "", "", "0", 0);
                            if (dbNewPrice > curcpc)
                                dbNewPrice = curcpc;
                        }
                    }
                    else if (dbCurprice > curcpc)
                    {
                        // A bid above the current CPC is cut only when the task has cost. It is
                        // also skipped when the item's own CPC is less than twice its bid.
                        if (iCost > 0)
                        {
                            bool bLevel6 = true;
                            if (ci.dbCurPrice > 0 && ci.dbCurCPC / ci.dbCurPrice < 2)
                            {
                                bLevel6 = false;
                            }
                            if (bLevel6)
                            {
                                dbNewPrice = GetPrice(ci.dbCurPrice.ToString(), ci.strstep, -1, "", "", "", "", "", "0", 0);
                            }
                        }
                    }
                    // The minimum is applied first. When the price is over the maximum, it is
                    // capped at the maximum only if the old price was below it; otherwise the old
                    // price is kept, so a price already over the maximum is not forced down.
                    if (dbNewPrice < ci.dbMinPrice)
                        dbNewPrice = ci.dbMinPrice;
                    if (dbNewPrice > ci.dbMaxPrice)
                    {
                        if (dbCurprice < ci.dbMaxPrice)
                        {
                            dbNewPrice = ci.dbMaxPrice;
                        }
                        else
                        {
                            dbNewPrice = dbCurprice;
                        }
                    }
                    // Only changed items are kept, with the old price saved for the oldprice
                    // element.
                    if (dbNewPrice != dbCurprice)
                    {
                        ci.dbCurPrice = dbNewPrice;
                        ci.dbOldPrice = dbCurprice;
                        lRetCPCItem.Add(ci);
                    }
                }
            }
            Random rd = new Random();

            // The random raise runs when fitting is off, or when fitting with zero cost changed
            // nothing. In the second case lRetCPCItem is empty, so no item is added twice.
            if (bFitPrice == false || (bFitPrice == true && iCost == 0 && lRetCPCItem.Count == 0))
            {
                lCPCItem.Sort(new ASCPrice());
                int ilCPCItemCnt = lCPCItem.Count;
                double dbNewPrice = 0;
                // The post-increment test lets lCunt + 1 items through: with 10 items, lCunt is 8
                // and ranks 0 to 8 (9 items) are considered. The ASCPrice sort decides which items
                // these are.
                long lCunt = (long)(lCPCItem.Count * 0.8);
                long lPos = 0;
                foreach (CPCItem ci in lCPCItem)
                {
                    if (lPos++ > lCunt)
                        break;
                    if (ci.lCurPos > 1 && ci.dbCurPrice < ci.dbMaxPrice)
                    {
                        StringBuilder sbstep = new StringBuilder();
                        // Random.Next(1, 6) excludes 6, so each raise step is between 1% and 5%.
                        sbstep.AppendFormat("{0}%", rd.Next(1, 6));
                        dbNewPrice = GetPrice(ci.dbCurPrice.ToString(), sbstep.ToString(), 1, "", "", "", "", "", "0", 0);
                        if (dbNewPrice > ci.dbMaxPrice)
                        {
                            dbNewPrice = ci.dbMaxPrice;
                        }
                        ci.dbOldPrice = ci.dbCurPrice;
                        ci.dbCurPrice = dbNewPrice;
                        lRetCPCItem.Add(ci);
                    }
                }
            }

            // Orders the reply with the ASCCPCPrice comparer before the 1000-item cap, so the
            // comparer decides which items are dropped.
            lRetCPCItem.Sort(new ASCCPCPrice());

            long lCunt2 = 0;
            foreach (CPCItem ci in lRetCPCItem)
            {

                // The counter is incremented before the test, so exactly the first 1000 items are
                // written.
                if ((++lCunt2) > 1000)
                {
                    break;
                }

                sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><oldprice>{5}</oldprice><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype></item>",
                    ci.strkeyword,
                    ci.dbCurPrice,
                    ci.strPara1,
                    ci.strPara2,
                    ci.strPara3,
                    ci.dbOldPrice);
            }

            sbSchema.Append("</keylist>");
            return sbSchema.ToString();
        }

        /// <summary>
        /// Returns the mean of every curprice value under task/keylist/item. With no curprice
        /// elements it computes 0 / 0 in floating point and returns NaN instead of throwing.
        /// </summary>
        public double GetAverageCPC(string strXml)
        {
            double avg = 0;
            long lCnt = 0;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(strXml);

            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {
                foreach (XmlNode fstnode in rootnode.ChildNodes)
                {
                    if (fstnode.Name == "keylist")
                    {
                        foreach (XmlNode snnode in fstnode.ChildNodes)
                        {
                            if (snnode.Name == "item")
                            {
                                foreach (XmlNode keyNode in snnode.ChildNodes)
                                {
                                    if (keyNode.Name == "curprice")
                                    {
                                        avg += Convert.ToDouble(keyNode.InnerText);
                                        lCnt++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return avg / lCnt;
        }

        /// <summary>
        /// Accepts a click pattern when the first count is positive and either the next two counts
        /// are both below it, or the average of the last three exceeds it by more than 20%. For
        /// example, 100 with 90 and 80 passes, and 100 with 130, 120 and 130 passes because 380 /
        /// 300 ≈ 1.27.
        /// </summary>
        public bool IsValidClick(int iClick0, int iClick1, int iClick2, int iClick3)
        {

            if (iClick0 <= 0)
                return false;
            if (iClick1 < iClick0 && iClick2 < iClick0)
                return true;
            //波动
            if ((double)(iClick1 + iClick2 + iClick3) / (double)(3 * iClick0) > 1.2)
                return true;

            return false;

        }

        /// <summary>
        /// Prices each keyword to stay just within the visible slots: it raises a keyword ranked
        /// beyond maxpos and cuts one ranked well inside it. Each new price is held within the
        /// item's min/max bounds, and each item yields either its new price or its unchanged price
        /// with a cause.
        /// </summary>
        public string GetSchemeMaxViews(string strXml)
        {
            StringBuilder sbSchema = new StringBuilder();


            sbSchema.AppendFormat("<keylist>");
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(strXml);
            XmlNode node = doc.SelectSingleNode("task");
            if (node == null)
                return sbSchema.ToString();

            string strDesPos = "";
            string str_group_account = "";
            string strmediaid = "";


            string strSchemestep = "5%";
            double dbSchemeMaxPrice = 0;
            double dbSchemeMinPrice = 0;
            double dbMaxPrice = 0;
            double dbMinPrice = 0;
            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {

                foreach (XmlNode xmlItem in rootnode.ChildNodes)
                {
                    if (xmlItem.Name == "despos")
                    {
                        strDesPos = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "account")
                    {
                        str_group_account = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "mediaid")
                    {
                        strmediaid = xmlItem.InnerText;
                    }
                    else if (xmlItem.Name == "maxprice")
                    {
                        dbSchemeMaxPrice = Convert.ToDouble(xmlItem.InnerText);
                    }
                    else if (xmlItem.Name == "minprice")
                    {
                        dbSchemeMinPrice = Convert.ToDouble(xmlItem.InnerText);
                    }
                    else if (xmlItem.Name == "step")
                    {
                        strSchemestep = xmlItem.InnerText;
                    }
                }

            }

            // These item fields live outside the item loop, so an item lacking an element reuses
            // the previous item's value. curpos and maxpos carry over the same way.
            string strKeyword = "";
            string strAreaid = "";
            string strdate = "";
            string strcurprice = "";

            string strkeyrealid = "";
            string strunitrealid = "";
            string strmatchtype = "";

            int iCurPos = 0;
            int iMaxPos = 0;

            foreach (XmlNode rootnode in doc.SelectNodes("task"))
            {
                foreach (XmlNode fstnode in rootnode.ChildNodes)
                {
                    if (fstnode.Name == "keylist")
                    {

                        foreach (XmlNode xmlItem in fstnode.ChildNodes)
                        {
                            if (xmlItem.Name == "item")
                            {
                                dbMaxPrice = 0;
                                dbMinPrice = 0;

                                foreach (XmlNode keyNode in xmlItem.ChildNodes)
                                {
                                    if (keyNode.Name == "keyword")
                                    {
                                        strKeyword = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "curpos")
                                    {
                                        iCurPos = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "maxpos")
                                    {
                                        iMaxPos = Convert.ToInt32(keyNode.InnerText);
                                    }
                                    else if (keyNode.Name == "date")
                                    {
                                        strdate = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "curprice")
                                    {
                                        strcurprice = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "areaid")
                                    {
                                        strAreaid = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "unitrealid")
                                    {
                                        strunitrealid = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "keyrealid")
                                    {
                                        strkeyrealid = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "matchtype")
                                    {
                                        strmatchtype = keyNode.InnerText;
                                    }
                                    else if (keyNode.Name == "maxprice")
                                    {
                                        dbMaxPrice = Convert.ToDouble(keyNode.InnerText);

                                    }
                                    else if (keyNode.Name == "minprice")
                                    {
                                        dbMinPrice = Convert.ToDouble(keyNode.InnerText);
                                    }
                                }
                                if (dbMaxPrice < 0.01)
                                {
                                    dbMaxPrice = dbSchemeMaxPrice;
                                }
                                if (dbMinPrice < 0.01)
                                {
                                    dbMinPrice = dbSchemeMinPrice;
                                }
                                // An empty or "0" task step becomes 8%. The variable itself is
                                // changed, so the rest of the items also use 8%.
                                if (strSchemestep == "0" || strSchemestep == "")
                                {
                                    strSchemestep = "8%";
                                }
                                long lTimeOut = 0;
                                if (!IsAdjusted(str_group_account, strKeyword, strAreaid, strmediaid, Convert.ToInt32(strdate), out lTimeOut))
                                {
                                    double dbNewPrice = 0;
                                    string strcause = "";
                                    // Ranked past the last visible slot means raise. For example,
                                    // with maxpos 8 and rank 10, the price goes up by one step.
                                    if (iCurPos > iMaxPos)
                                    {
                                        dbNewPrice = GetPrice(strcurprice, strSchemestep, 1, "", "", "", "", "", "0", 0);
                                        strcause = "maxprice";
                                    }
                                    else
                                    {

                                        // At the last slot or one before it the price is held,
                                        // except at rank 1, where it is cut. Anywhere further
                                        // inside, such as rank 3 of 8, it is cut by one step.
                                        if (iCurPos == iMaxPos || (iCurPos + 1) == iMaxPos)
                                        {
                                            if (iCurPos != 1)
                                            {
                                                dbNewPrice = Convert.ToDouble(strcurprice);
                                                strcause = "pos";

                                            }
                                            else
                                            {
                                                dbNewPrice = GetPrice(strcurprice, strSchemestep, -1, "", "", "", "", "", "0", 0);
                                                strcause = "minprice";
                                            }
                                        }
                                        else
                                        {
                                            dbNewPrice = GetPrice(strcurprice, strSchemestep, -1, "", "", "", "", "", "0", 0);
                                            strcause = "minprice";
                                        }
                                    }
                                    // The minimum is applied before the maximum, so when min
                                    // exceeds max the maximum wins.
                                    if (dbNewPrice < dbMinPrice)
                                    {
                                        dbNewPrice = dbMinPrice;
                                    }

                                    if (dbNewPrice > dbMaxPrice)
                                    {
                                        dbNewPrice = dbMaxPrice;
                                    }

                                    if (dbNewPrice != Convert.ToDouble(strcurprice))
                                    {
                                        sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype></item>",
                                           strKeyword,
                                           dbNewPrice,
                                           strunitrealid,
                                           strkeyrealid,
                                           strmatchtype);
                                    }
                                    else
                                    {
                                        // An unchanged price is written without the unit, key and
                                        // match-type ids, unlike the changed-price item above.
                                        sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><cause>{2}</cause></item>",
                                       strKeyword,
                                       strcurprice,
                                       strcause);
                                    }
                                }
                                else
                                {
                                    sbSchema.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><cause>timeout</cause></item>",
                                        strKeyword,
                                        strcurprice);
                                }


                            }
                        }
                    }
                }
            }
            sbSchema.Append("</keylist>");
            return sbSchema.ToString();
        }


        /// <summary>
        /// Prices one keyword for maximum visibility when it has no target rank, and returns a
        /// single item element. The visible limit is the right-list size for a right-list rank,
        /// otherwise left plus right. The price is raised when ranked past the limit, held at the
        /// limit or one before it, and cut further inside.
        /// </summary>
        public string GetMaxView(string strstep, string strUser, string strkeyword, string strareaid, string strmediaid, string strdate,
            long iCurPos, long lCurPosType, long lLeftMaxPos, long lRightMaxPos, string strcurprice, double dbmaxprice, double dbminprice,
            string strPara1, string strPara2, string strPara3)
        {
            StringBuilder sb = new StringBuilder();

            // An empty or "0" step becomes 8%, larger than the 5% task default used in
            // GetSchemePos.
            if (strstep == "0" || strstep == "")
            {
                strstep = "8%";
            }
            long lTimeOut = 0;
            if (!IsAdjusted(strUser, strkeyword, strareaid, strmediaid, Convert.ToInt32(strdate), out lTimeOut))
            {
                double dbNewPrice = 0;
                string strcause = "";
                long srMaxPos = 0;
                // A right-list rank is compared with the right-list size alone. Any other rank is
                // compared with the combined count: with 4 left and 8 right slots, a left-list
                // rank 12 equals the limit and is held.
                if (lCurPosType == 3)
                {
                    srMaxPos = lRightMaxPos;
                }
                else
                {
                    srMaxPos = lLeftMaxPos + lRightMaxPos;
                }

                if (iCurPos > srMaxPos)
                {
                    // A keyword already at or over its maximum price is reported unchanged with
                    // cause maxprice, without any calculation.
                    if (Convert.ToDouble(strcurprice) >= dbmaxprice)
                    {
                        sb.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>maxprice</cause></item>",
                                       strkeyword,
                                       strcurprice,
                                       strPara1,
                                       strPara2,
                                       strPara3);
                        return sb.ToString();
                    }
                    // Raises by the step and caps at the maximum. At 8%, 1.00 becomes 1.08, or
                    // 1.05 with a maximum of 1.05.
                    dbNewPrice = GetPrice(strcurprice, strstep, 1, "", "", "", "", "", "0", 0);
                    strcause = "maxprice";
                    if (dbNewPrice > dbmaxprice)
                    {
                        dbNewPrice = dbmaxprice;
                    }

                }
                else
                {
                    if (iCurPos == srMaxPos || (iCurPos + 1) == srMaxPos)
                    {
                        // At rank 1 the limit check still applies, so a keyword at rank 1 on a
                        // one-slot limit is cut by one step instead of held.
                        if (iCurPos != 1)
                        {
                            dbNewPrice = Convert.ToDouble(strcurprice);
                            strcause = "pos";

                        }
                        else
                        {
                            dbNewPrice = GetPrice(strcurprice, strstep, -1, "", "", "", "", "", "0", 0);
                            strcause = "minprice";
                        }
                    }
                    else
                    {

                        dbNewPrice = GetPrice(strcurprice, strstep, -1, "", "", "", "", "", "0", 0);
                        strcause = "minprice";
                        // A cut below the minimum returns to the current price capped at the
                        // minimum, as in GetSchemePos case 0.
                        if (dbNewPrice < dbminprice)
                        {
                            dbNewPrice = Convert.ToDouble(strcurprice);
                            if (dbNewPrice > dbminprice)
                            {
                                dbNewPrice = dbminprice;
                            }
                        }

                    }
                }

                // A changed price is written as the new value. An unchanged price is written as
                // the original text together with the cause.
                if (Convert.ToDouble(dbNewPrice) != Convert.ToDouble(strcurprice))
                {
                    sb.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype></item>",
                        strkeyword,
                        dbNewPrice,
                        strPara1,
                        strPara2,
                        strPara3);
                }
                else
                {
                    sb.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>{5}</cause></item>",
                   strkeyword,
                   strcurprice,
                   strPara1,
                   strPara2,
                   strPara3,
                   strcause);
                }
            }
            else
            {
                sb.AppendFormat("<item><keyword>{0}</keyword><price>{1}</price><unitrealid>{2}</unitrealid><keyrealid>{3}</keyrealid><matchtype>{4}</matchtype><cause>timeout</cause></item>",
                        strkeyword,
                        strcurprice,
                        strPara1,
                        strPara2,
                        strPara3);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Appends the current time, an empty line and the given text to a fixed log file, creating
        /// the file if needed. Any failure, such as a missing directory, is swallowed so logging
        /// never breaks a pricing call.
        /// </summary>
        public void SaveLog(string strlog)
        {
            try
            {
                FileStream fs = new FileStream(@"d:\xzglog\pricelog.txt", FileMode.Append);
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.GetEncoding("utf-8"));
                string strDate = DateTime.Now.ToString();
                // WriteLine adds its own line break, so the extra one leaves a blank line after
                // the timestamp.
                strDate += "\r\n";
                sw.WriteLine(strDate);
                sw.WriteLine(strlog);
                sw.Close();
                fs.Close();
            }
            catch (Exception)
            {

            }
        }
    }
}
