/*
 * Holds one city entry of a visitor report: the city name, its latitude and longitude, and a
 * unique-visitor count, all starting as empty text and zeros.
 */
namespace DB.BU.ga
{
    public class CityReport
    {
        private string _city = string.Empty;
        private double _lat = 0;
        private double _lng = 0;
        /// <summary>
        /// Stays 0 until set, so an entry created without a count reads as no visitors.
        /// </summary>
        private int _count = 0;

        /// <summary>
        /// 城市名称
        /// </summary>
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        /// <summary>
        /// 纬度
        /// </summary>
        public double Latitude
        {
            get { return _lat; }
            set { _lat = value; }
        }

        /// <summary>
        /// 经度
        /// </summary>
        public double Longitude
        {
            get { return _lng; }
            set { _lng = value; }
        }

        /// <summary>
        /// 独立访客数
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }
    }
}
