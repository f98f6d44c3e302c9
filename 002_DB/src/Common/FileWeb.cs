/*
 * Declares a directory-listing style enum and a plain struct for one file entry's flags, owner,
 * group, directory flag, creation time, name and path.
 */
using System;
using System.Text.RegularExpressions;
namespace DB.Common
{
    public enum FileListStyle
    {
        UnixStyle,
        WindowsStyle,
        Unknown
    }

    /// <summary> 
    /// 文件信息结构 
    /// </summary> 
    public struct FileStruct
    {
        public string Flags;
        public string Owner;
        public string Group;
        public bool IsDirectory;
        public DateTime CreateTime;
        public string Name;
        public string filePath;
    }  

}
