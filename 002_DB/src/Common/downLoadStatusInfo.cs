/*
 * Pairs a download state with a message; DBUserInfo's download methods return it, with a failure
 * reason or the stored reqstr in errorInfo.
 */
namespace DB.Common
{
    public class downLoadStatusInfo
    {
        downLoadStatus _status;
        string _errorInfo;

        public downLoadStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string errorInfo
        {
            get { return _errorInfo; }
            set { _errorInfo = value; }
        }


    }
}
