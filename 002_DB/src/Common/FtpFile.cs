/*
 * Plain holder pairing a file path with a file name, each stored and returned as given with no
 * checks or joining.
 */
namespace DB.Common

{
    /// <summary>
    /// FtpFile 的摘要描述
    /// </summary>
    public class FtpFile
    {
        private string FilePath_Value;
        public string FilePath
        {
            get { return FilePath_Value; }
            set { FilePath_Value = value; }
        }

        private string FileName_Value;
        public string FileName
        {
            get { return FileName_Value; }
            set { FileName_Value = value; }
        }
    }
}
