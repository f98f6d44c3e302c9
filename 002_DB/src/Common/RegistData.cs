/*
 * Reads, writes, deletes and checks entries under one fixed child key of
 * HKEY_LOCAL_MACHINE\SOFTWARE, whose name is held in a field. Values are read and written by name
 * on that key, while deletion and the existence check work on its child subkeys rather than its
 * values. Each method opens the key chain afresh and, on its normal path, closes it before
 * returning, so no registry handles are kept between calls.
 */
using System;
using Microsoft.Win32;

namespace DB.Common
{
    public class RegistData
    {
        /// <summary>
        /// Name of the child key under SOFTWARE that every method reads or modifies.
        /// </summary>
        private string mySubKey = "alrenoWebServer";

        /// <summary>
        /// 从注册表中读取指定键的值
        /// </summary>
        /// <param name="name">键值名称,写入时的名称</param>
        public string GetRegistData(string name)
        {
            string registData = "";

            // Any failure, such as a missing key, a missing value or no access, leaves the empty
            // string as the result.
            try
            {
                RegistryKey HKLM = Registry.LocalMachine;

                RegistryKey software = HKLM.OpenSubKey("SOFTWARE", true);
                RegistryKey hyk = software.OpenSubKey(mySubKey, true);
                registData = hyk.GetValue(name).ToString();
                hyk.Close();
                software.Close();
                HKLM.Close();
            }
            catch (Exception exc)
            {

            }
            return registData;
        }
        /// <summary>
        /// 将值写入注册表
        /// </summary>
        /// <param name="name">要修改的键</param>
        /// <param name="tovalue">要修改的值，改成什么</param>
        public void WTRegedit(string name, string tovalue)
        {
            // Any failure, such as lacking write access to HKLM, is passed to the caller.
            try
            {
                RegistryKey HKLM = Registry.LocalMachine;

                RegistryKey software = HKLM.OpenSubKey("SOFTWARE", true);


                // CreateSubKey opens the key if it exists and creates it otherwise, so the first
                // write also sets up the key.
                RegistryKey company = software.CreateSubKey(mySubKey);
                company.SetValue(name, tovalue);
                company.Close();
                software.Close();
                HKLM.Close();
            }
            catch (Exception exc)
            {
                throw;
            }
        }
        /// <summary>
        /// 删除注册表中指定的子项
        /// </summary>
        /// <param name="name"></param>
        public void DeleteRegist(string name)
        {
            RegistryKey HKLM = Registry.LocalMachine;

            RegistryKey software = HKLM.OpenSubKey("SOFTWARE", true);

            string[] subkeys = null;
            RegistryKey hyk = software.OpenSubKey(mySubKey, true);
            subkeys = hyk.GetSubKeyNames();
            // Deletes the matching subkey with all its descendants; a name that is not present
            // leaves the key unchanged.
            foreach (string subkey in subkeys)
            {
                if (subkey == name)
                    hyk.DeleteSubKeyTree(name);
            }
            hyk.Close();
            software.Close();
            HKLM.Close();
        }
        /// <summary>
        /// 注册表中是否存在指定的子项
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsRegeditExit(string name)
        {
            bool _exit = false;
            string[] subkeys;
            RegistryKey HKLM = Registry.LocalMachine;

            RegistryKey software = HKLM.OpenSubKey("SOFTWARE", true);

            RegistryKey hyk = software.OpenSubKey(mySubKey, true);
            // A missing child key means no subkey can exist under it, so false is returned early.
            if (hyk == null)
            {
                software.Close();
                return _exit;
            }
            subkeys = hyk.GetSubKeyNames();
            hyk.Close();
            software.Close();
            HKLM.Close();
            // The == comparison is ordinal and case-sensitive, although registry key names
            // themselves are not case-sensitive.
            foreach (string keyName in subkeys)
            {
                if (keyName == name)
                {
                    _exit = true;
                    return _exit;
                }
            }
            return _exit;
        }
    }
}
