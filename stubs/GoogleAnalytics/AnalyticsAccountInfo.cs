// Stand-in for the Google Analytics v2 client's account (profile) entry (the API is retired): one
// <account> of the stand-in's data file.
using System.Xml;

namespace DB.BU.ga
{
    public class AnalyticsAccountInfo
    {
        /// <summary>Web property id, e.g. UA-123-1.</summary>
        public string WebPropertyID { get; set; }
        /// <summary>Profile table id, e.g. ga:1234.</summary>
        public string TableID { get; set; }
        public string Title { get; set; }

        internal XmlElement Data { get; set; }
    }
}
