// Stand-in for the Google Analytics v2 client's goal entry (the API is retired): a goal number (1..20)
// and its name, from the <goal> elements of the stand-in's data file.
namespace DB.BU.ga
{
    public class AnalyticsGoalInfo
    {
        public AnalyticsGoalInfo(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
