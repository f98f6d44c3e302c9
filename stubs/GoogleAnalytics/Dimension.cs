// Stand-in for the Google Analytics v2 client's dimension names (the API is retired). Each name is the
// GA name without "ga:" and is also the attribute of a <row> in the stand-in's data file (see ReportRequestor).
namespace DB.BU.ga
{
    public enum Dimension
    {
        date, country, region, visitorType, language, visitCount, daysSinceLastVisit, visitLength, pageDepth,
        source, medium, campaign, adGroup, keyword, adContent, pagePath, pageTitle, landingPagePath, exitPagePath
    }
}
