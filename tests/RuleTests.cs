/*
 * Checks pieces of the app's logic off screen: Loc's per-language text and textures, FileReader's
 * binary reads, DateTime's counting and text, Base.CS, and how Database joins the cached data.
 * Each test builds only the state it needs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void LocReadsTextAndTexturesOfTheChosenLanguage()
    {
        LanguageManager.Folder = Directory.CreateTempSubdirectory().FullName;
        File.Copy(new System.Uri(Session.Server + "images/p1.png").LocalPath, Path.Combine(LanguageManager.Folder, "flag.png"));
        // Values are looked up by name, and flag's value is a file name in the same folder, which
        // Tex is expected to load as a 400-wide texture.
        File.WriteAllText(Path.Combine(LanguageManager.Folder, "Language.en.resx"), "<root><data name='title'><value>Previews</value></data><data name='flag'><value>flag.png</value></data></root>");
        File.WriteAllText(Path.Combine(LanguageManager.Folder, "Language.my.resx"), "<root><data name='title'><value>ပွဲစဉ်များ</value></data></root>");
        Loc.SetLanguage("en");
        Assert.Equal("Previews", Loc.Str("title"));
        Assert.Equal(400, Loc.Tex("flag").width);
        Loc.SetLanguage("my");
        Assert.Equal("ပွဲစဉ်များ", Loc.Str("title"));
    }

    [Fact]
    public void FileReaderReadsLittleEndianIntsFixedStringsAndCornerRects()
    {
        // Read little-endian, 1,2,0,0 is 1 + 2×256 = 513, and four 255s are -1. The eight string
        // bytes stop at the first 0, so z is dropped. The rect is read as corners 10,20 and 30,60,
        // giving width 20 and height 40, and the final 7 shows exactly 16 bytes were used.
        byte[] data = { 1, 2, 0, 0, 255, 255, 255, 255, (byte)'a', (byte)'b', 0, (byte)'z', 0, 0, 0, 0,
            10, 0, 0, 0, 20, 0, 0, 0, 30, 0, 0, 0, 60, 0, 0, 0, 7, 0, 0, 0 };
        FileReader f = new FileReader();
        f.Open(new TextAsset(data));
        Assert.Equal(513, f.ReadInt());
        Assert.Equal(-1, f.ReadInt());
        Assert.Equal("ab", f.ReadStrSize(8));
        Assert.Equal(new Rect(10, 20, 20, 40), f.ReadRect());
        Assert.Equal(7, f.ReadInt());
    }

    [Fact]
    public void DateTimeCountsAFixedCalendarAndPadsItsText()
    {
        DateTime date = new DateTime();
        date.Set(new System.DateTime(2001, 1, 1, 0, 0, 10));
        Assert.Equal(33782410, date.total);
        // 33955507 is 173097 more than 00:00:10 on 1 January: two days and 297 seconds, so 3
        // January 00:05:07.
        date.ToDateTime(33955507);
        Assert.Equal(new[] { 2001, 1, 3, 0, 5, 7 }, new[] { date.year, date.month, date.day, date.hour, date.minute, date.second });
        Assert.Equal("05:07", date.HourMinSec);
        Assert.Equal("3:05:07", date.DayHourMinSec);
        date.hour = 1;
        // With day 0, the day text starts from the hour instead.
        date.day = 0;
        Assert.Equal("1:05:07", date.DayHourMinSec);
    }

    [Fact]
    public void BaseCSFollowsTheSignOfTheSine()
    {
        // 841 agrees with sin(1) ≈ 0.8415 times 1000, and -1 gives the negated value.
        Assert.Equal(841, Base.CS(1));
        Assert.Equal(-841, Base.CS(-1));
    }

    [Fact]
    public void TheDataJoinsMatchesAndStandingsAndTrimsNewsTitles()
    {
        Session.Start(Session.Data, Session.Missing);
        Database db = new Database();
        db.DownloadCache();
        MatchInfo match = (MatchInfo)db.MatchList[1];
        Assert.Equal(new[] { "La Liga", "Valle Alto", "Puerto Azul" }, new[] { match.League.Title, match.TeamA.Title, match.TeamB.Title });
        Assert.Equal("La Liga", ((Standing)db.StandingList[1]).LeagueObj.Title);
        Assert.Equal("Northfield sign a new keeper", ((News)db.NewsList[0]).TitleTrim);
        // This title is cut to its first 40 characters plus ..., while the short one above stays
        // whole.
        Assert.Equal("Riverside's coach looks back on a long f...", ((News)db.NewsList[1]).TitleTrim);
        DateTime date = ((Fixture)db.FixtureList[1]).DateObj;
        Assert.Equal(new[] { 2026, 12, 27 }, new[] { date.year, date.month, date.day });
        Assert.True(db.NeedResourceRefresh);
    }
}
