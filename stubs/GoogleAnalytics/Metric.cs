// Stand-in for the Google Analytics v2 client's metric names (the API is retired). Each name is the GA
// name without "ga:" and is also the attribute of a <row> in the stand-in's data file (see ReportRequestor).
namespace DB.BU.ga
{
    public enum Metric
    {
        visits, visitors, pageviews, timeOnSite, timeOnPage, bounces, entrances, exits, newVisits,
        goal1Completions, goal2Completions, goal3Completions, goal4Completions, goal5Completions,
        goal6Completions, goal7Completions, goal8Completions, goal9Completions, goal10Completions,
        goalCompletionsAll, goalStartsAll
    }
}
