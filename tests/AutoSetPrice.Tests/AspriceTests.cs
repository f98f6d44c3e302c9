/*
 * Checks the bids asprice.GetScheme returns for hand-built task XML, with one test for each scheme
 * type the task's type element selects (0 rank, 1 CPC, 2 max views). Task wraps the items in a
 * header that carries the price limits, and Price reads one keyword's bid back out of the answer.
 * A further test seeds history rows through Sql and has UpdateHistory load them before the scheme
 * is computed. The last test round-trips the triple-DES helpers.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using AutoSetPrice;
using MySql.Data.MySqlClient;
using Xunit;

// Needs MariaDB with the sem8 schema (.ci/run sets it up); App.config holds the settings.
public class AspriceTests
{
    static readonly DateTime Epoch = new DateTime(1970, 1, 1);
    // <date> in the seconds-since-1970 of wall-clock time that UpdateHistory reads sdate as
    static string Today12 => ((long)(DateTime.Now.Date.AddHours(12) - Epoch).TotalSeconds).ToString();

    /// <summary>
    /// The maxprice 2.00 and minprice 0.30 set here are the limits that pos-max and mv-min are
    /// clamped to; cpc-max tries an item-level maxprice instead.
    /// </summary>
    static string Task(int type, string head, string items) =>
        $"<task><type>{type}</type><account>baidu_testuser</account><mediaid>1</mediaid><maxprice>2.00</maxprice><minprice>0.30</minprice>{head}<keylist>{items}</keylist></task>";

    static string PosItem(string kw, int pos, string price) =>
        $"<item><keyword>{kw}</keyword><curpos>{pos}</curpos><postype>1</postype><leftmaxpos>4</leftmaxpos><rightmaxpos>8</rightmaxpos><date>{Today12}</date><curprice>{price}</curprice><areaid>0</areaid><unitrealid>11</unitrealid><keyrealid>12</keyrealid><matchtype>1</matchtype></item>";

    /// <summary>
    /// Single throws when the keyword is missing from the answer or appears twice, so a dropped or
    /// duplicated item fails the test instead of reading the wrong price.
    /// </summary>
    static string Price(string answer, string kw) =>
        XDocument.Parse(answer).Root.Elements("item").Single(i => (string)i.Element("keyword") == kw).Element("price").Value;

    static void Sql(string sql, params object[] args)
    {
        using (var conn = new MySqlConnection(ConfigurationManager.AppSettings["MySqlConnection"]))
        {
            conn.Open();
            new MySqlCommand("set names utf8", conn).ExecuteNonQuery();  // as GetDataMySQL does
            var cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
            cmd.ExecuteNonQuery();
        }
    }

    [Fact]
    public void RankScheme_RaisesBelowTarget_LowersAbove_ClampsAtMax()
    {
        // With target 3-4: pos-low at rank 6 gets 1.00 × 1.09 = 1.09; pos-high at rank 2 gets 2.00
        // × 0.94 = 1.88; pos-max would reach about 2.13 and is cut to 2.00, which the answer
        // writes as "2" with trailing zeros dropped.
        string answer = new asprice().GetScheme(Task(0, "<despos>3-4</despos>",
            PosItem("pos-low", 6, "1.00") + PosItem("pos-high", 2, "2.00") + PosItem("pos-max", 6, "1.95")));
        Assert.Equal("1.09", Price(answer, "pos-low"));   // two ranks short: +9%
        Assert.Equal("1.88", Price(answer, "pos-high"));  // one rank too high: -6%
        Assert.Equal("2", Price(answer, "pos-max"));      // +9% would pass maxprice 2.00
    }

    [Fact]
    public void CpcScheme_MovesBidsTowardAccountCpc()
    {
        // Against the account curcpc of 1.00, cpc-low (cpc 0.40) rises from 0.50 to 0.53, and
        // cpc-high (cpc 3.00) falls from 1.50 to 1.41. cpc-max would rise to about 1.04, but its
        // own maxprice of 1.00 wins over the task's 2.00.
        string answer = new asprice().GetScheme(Task(1, "<cost>100</cost><curcpc>1.00</curcpc>",
            "<item><keyword>cpc-low</keyword><curpos>3</curpos><curprice>0.50</curprice><cpc>0.40</cpc></item>" +
            "<item><keyword>cpc-high</keyword><curpos>2</curpos><curprice>1.50</curprice><cpc>3.00</cpc></item>" +
            "<item><keyword>cpc-max</keyword><curpos>3</curpos><curprice>0.98</curprice><cpc>0.90</cpc><maxprice>1.00</maxprice></item>"));
        Assert.Equal("0.53", Price(answer, "cpc-low"));
        Assert.Equal("1.41", Price(answer, "cpc-high"));
        Assert.Equal("1", Price(answer, "cpc-max"));
    }

    [Fact]
    public void MaxViewsScheme_HoldsMaxPos()
    {
        // Each item moves 8% toward its maxpos: mv-low goes from 1.00 to 1.08 and mv-high from
        // 2.00 to 1.84. mv-min's 0.32 × 0.92 ≈ 0.29 stops at the minprice of 0.30.
        string answer = new asprice().GetScheme(Task(2, "<step></step>",
            "<item><keyword>mv-low</keyword><curpos>5</curpos><maxpos>3</maxpos><date>1</date><curprice>1.00</curprice></item>" +
            "<item><keyword>mv-high</keyword><curpos>1</curpos><maxpos>4</maxpos><date>1</date><curprice>2.00</curprice></item>" +
            "<item><keyword>mv-min</keyword><curpos>1</curpos><maxpos>5</maxpos><date>1</date><curprice>0.32</curprice></item>"));
        Assert.Equal("1.08", Price(answer, "mv-low"));
        Assert.Equal("1.84", Price(answer, "mv-high"));
        Assert.Equal("0.3", Price(answer, "mv-min"));
    }

    [Fact]
    public void UpdateHistory_GivesFarOffKeywordYesterdaysPrice()
    {
        // The table is per month and its name uses an unpadded month, so March ends in _3. It is
        // created from t_historyprice's layout if absent, and this user's rows are cleared so
        // reruns start alike.
        string table = $"t_historyprice_{DateTime.Now.Year}_{DateTime.Now.Month}";
        Sql($"CREATE TABLE IF NOT EXISTS {table} LIKE t_historyprice");
        Sql($"DELETE FROM {table} WHERE username=@p0", "testuser");
        Sql("REPLACE INTO t_campaign(id, realid) VALUES (@p0, @p1)", 901, 9001);
        Sql("REPLACE INTO t_group(id, realid) VALUES (@p0, @p1)", 902, 9002);
        Sql("REPLACE INTO t_keyword(id, name, campaignid, groupid, realid) VALUES (@p0, @p1, @p2, @p3, @p4)", 903, "hist-kw", 901, 902, 9003);
        foreach (int days in new[] { 1, 7 })  // yesterday, or last week on Mondays and Saturdays
            Sql($"INSERT INTO {table}(username, searchengine, areaid, pos, oldprc, sdate, planid, unitid, keyid, reason) VALUES (@p0, 1, 0, 2, 1.75, @p1, 9001, 9002, 9003, @p2)",
                "testuser", DateTime.Now.Date.AddDays(-days).AddHours(12), "已达标");

        var price = new asprice();
        Assert.Equal("OK", price.UpdateHistory());
        // The keyword sits far off its target (rank 12 for target 1-2). The history loaded into
        // this same instance makes the answer the old price of 1.75.
        string answer = price.GetScheme(Task(0, "<despos>1-2</despos>", PosItem("hist-kw", 12, "1.00")));
        Assert.Equal("1.75", Price(answer, "hist-kw"));  // without history: +20% = 1.2
    }

    [Fact]
    public void TripleDes_RoundTripsWithConfiguredKey()
    {
        // The output is uppercase hex in whole 16-digit (8-byte) blocks, and the round trip covers
        // non-ASCII text.
        string hex = asprice.Encrypt_DES("关键字 price=1.09");
        Assert.Matches("^([0-9A-F]{16})+$", hex);
        Assert.Equal("关键字 price=1.09", asprice.Decrypt_DES(hex));
    }
}
