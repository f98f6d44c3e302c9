/*
 * Wraps access to one application key under Registry.LocalMachine. Values are read and written as
 * strings, while the delete and existence methods act on subkeys of that key, not on values. Each
 * method opens SOFTWARE and then the application key, does its work, and closes the handles. The
 * read and write methods swallow every exception, so a failure shows up only as an empty string or
 * a write that did not happen. The delete and existence methods have no catch, so their exceptions
 * reach the caller.
 */
using System;
using Microsoft.Win32;

namespace RegistData
{
    public class RegistData
    {
        /// <summary>
        /// All methods work under HKEY_LOCAL_MACHINE\SOFTWARE\alrenoWebServer.
        /// </summary>
        private string mySubKey = "alrenoWebServer";
        /// <summary>
        /// 读取注册表
        /// </summary>
        /// <param name="name">名称项</param>
        public string GetRegistData(string name)
        {
            // Returned unchanged on any failure. A missing value makes GetValue return null, the
            // ToString call then throws, and the empty catch below turns that into "".
            string registData = "";
            try
            {
                RegistryKey myKey = Registry.LocalMachine;
                // Opened read-only, so this needs only read rights on the key.
                RegistryKey software = myKey.OpenSubKey("SOFTWARE", false);
                RegistryKey aimdir = software.OpenSubKey(mySubKey, false);
                registData = aimdir.GetValue(name).ToString();
                aimdir.Close();
                software.Close();
                myKey.Close();
            }
            catch (Exception) { }
            return registData;
        }
        /// <summary>
        /// 写入注册表
        /// </summary>
        /// <param name="name">名称项</param>
        /// <param name="tovalue">值</param>
        public void WTRegedit(string name, string tovalue)
        {
            try
            {
                RegistryKey myKey = Registry.LocalMachine;
                // Write access is needed here because CreateSubKey on the next line may add a key
                // beneath SOFTWARE under HKEY_LOCAL_MACHINE.
                RegistryKey software = myKey.OpenSubKey("SOFTWARE", true);
                // CreateSubKey opens the key if it exists and creates it otherwise, so the first
                // write also creates the application key.
                RegistryKey aimdir = software.CreateSubKey(mySubKey);
                aimdir.SetValue(name, tovalue);
                aimdir.Close();
                software.Close();
                myKey.Close();
            }
            catch (Exception) 
            {
            }
        }
        /// <summary>
        /// 删除注册表
        /// </summary>
        /// <param name="name">名称项</param>
        public void DeleteRegist(string name)
        {
            // There is no try block, so if the application key is absent, aimdir is null and
            // GetSubKeyNames throws to the caller.
            RegistryKey myKey = Registry.LocalMachine;
            RegistryKey software = myKey.OpenSubKey("SOFTWARE", true);
            RegistryKey aimdir = software.OpenSubKey(mySubKey, true);
            string[] aimnames = aimdir.GetSubKeyNames();
            foreach (string aimKey in aimnames)
            {
                // Uses ordinal, case-sensitive string equality, so "Port" does not match a subkey
                // named "port". A name that matches no subkey deletes nothing.
                if (aimKey == name)
                    aimdir.DeleteSubKeyTree(name);
            }
            aimdir.Close();
            software.Close();
            myKey.Close();
        }
        /// <summary>
        /// 判断注册表项是否存在
        /// </summary>
        /// <param name="name">相对路径</param>
        public bool IsRegeditExit(string name)
        {
            bool _exit = false;
            string[] subkeyNames;
            RegistryKey myKey = Registry.LocalMachine;
            RegistryKey software = myKey.OpenSubKey("SOFTWARE", true);
            RegistryKey aimdir = software.OpenSubKey(mySubKey, true);
            // When the application key does not exist, the result is false rather than an
            // exception.
            if (aimdir == null)
            {
                software.Close();
                return _exit;
            }
            subkeyNames = aimdir.GetSubKeyNames();
            aimdir.Close();
            software.Close();
            myKey.Close();
            // The subkey names were already copied into the array, so the loop can run after the
            // handles are closed.
            foreach (string keyName in subkeyNames)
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
