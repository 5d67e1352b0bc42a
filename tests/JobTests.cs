/*
 * Drives the whole app through Session. Start builds the player on a fresh data folder, with an
 * optional cached data.xml and a server URL that either holds stub data or is missing. Play runs
 * text commands and returns what they print. Most tests assert on that printed record. The last
 * one writes sprite files with Sptx and advances PlayerLoop with Step to follow SpriteX.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void StartShowsTheCachedMatchesOrTheEmptyMessage()
    {
        // With the cache written but the server missing, these matches can only come from
        // data.xml.
        Session.Start(Session.Data, Session.Missing);
        string shown = Session.Play("show");
        Assert.Contains("Button Riverside vs Northfield", shown);
        Assert.Contains("Label 27 Dec 2026  15:00", shown);
        Assert.Contains("Label River Ground", shown);
        Assert.Contains("Label Match #3", shown);

        // Null writes no data.xml, so there is nothing to list and the page offers Refresh
        // instead.
        Session.Start(null, Session.Missing);
        shown = Session.Play("show");
        Assert.Contains("Label No match review, please connect to Internet.", shown);
        Assert.Contains("Button Refresh", shown);
    }

    [Fact]
    public void AMatchOpensItsDetailAndMenuGoesBack()
    {
        Session.Start(Session.Data, Session.Missing);
        // The preview replaces the list, hiding the other matches until menu is tapped.
        string shown = Session.Play("tap Valle Alto vs Puerto Azul\nshow");
        Assert.Contains("Label Match Preview (", shown);
        Assert.Contains("Label A derby of the coast.", shown);
        Assert.DoesNotContain("Button Northfield vs Riverside", shown);
        shown = Session.Play("tap menu\nshow");
        Assert.Contains("Label Match Previews", shown);
        Assert.Contains("Button Northfield vs Riverside", shown);
    }

    [Fact]
    public void TheLeaguePageFiltersTheMatches()
    {
        Session.Start(Session.Data, Session.Missing);
        Assert.Contains("Button All Reviews", Session.Play("tap Match\nshow"));
        string shown = Session.Play("tap La Liga\nshow");
        Assert.Contains("Button Valle Alto vs Puerto Azul", shown);
        Assert.DoesNotContain("Button Northfield vs Riverside", shown);
        Assert.Contains("Button Northfield vs Riverside", Session.Play("tap Match\ntap All Reviews\nshow"));
    }

    [Fact]
    public void PagesShowTheirItems()
    {
        Session.Start(Session.Data, Session.Server);
        Assert.Contains("Label Riverside - Northfield 15:00", Session.Play("tap Fixture\nshow"));
        string shown = Session.Play("tap Standing\nshow");
        Assert.Contains("Texture s1.png", shown);
        Assert.Contains("Label La Liga", shown);
        // Long news titles show cut short, and tapping that cut text opens the story's body.
        Assert.Contains("Button Riverside's coach looks back on a long f...", Session.Play("tap News\nshow"));
        shown = Session.Play("tap Riverside's coach looks back on a long f...\nshow");
        Assert.Contains("Label Ten wins, four draws and three losses so far.", shown);
    }

    [Fact]
    public void PagesWithNoDataSaySo()
    {
        Session.Start(null, Session.Missing);
        Assert.Contains("Label No new fixture this week.", Session.Play("tap Fixture\nshow"));
        Assert.Contains("Label No standing data downloaded.", Session.Play("tap Standing\nshow"));
        Assert.Contains("Label No News Section.", Session.Play("tap News\nshow"));
    }

    [Fact]
    public void TheAboutLinkOpensItsURL()
    {
        Session.Start(null, Session.Missing);
        // The doubled backslash keeps \n as two characters of the tapped text, so it is not read
        // as the newline that separates commands.
        Assert.Contains("OpenURL: http://www.harborapps.example", Session.Play("tap About\ntap developed by Harbor Apps\\nwww.harborapps.example"));
    }

    [Fact]
    public void PullToRefreshReplacesTheDataAndKeepsItWhenTheServerIsMissing()
    {
        // The cache holds only an Old vs Older match, so any other match shown must come from the
        // server.
        Session.Start("<Data><Team ID='1'/><Match TeamA='1' TeamB='1' Title='Old vs Older'/></Data>", Session.Server);
        // Within the half-second wait the download replaces the list and writes the server's data
        // over the cached file.
        Assert.Contains("Label Updating...", Session.Play("pull 200\nshow"));
        string shown = Session.Play("wait 0.5\nshow");
        Assert.Contains("Button Northfield vs Riverside", shown);
        Assert.DoesNotContain("Old vs Older", shown);
        Assert.Equal(Session.Data, File.ReadAllText(Session.CachePath));

        // Only the URL changes, not the device folder, so the failing refresh must keep the
        // downloaded list and drop its Updating... label.
        Database.ServerURL = Session.Missing;
        shown = Session.Play("pull 200\nwait 0.5\nshow");
        Assert.Contains("Button Northfield vs Riverside", shown);
        Assert.DoesNotContain("Updating...", shown);
    }

    [Fact]
    public void DownloadedLogosReplaceTheDefaultIcons()
    {
        Session.Start(Session.Data, Session.Server);
        string shown = Session.Play("wait 0.5\nshow");
        Assert.Contains("Texture t3.png", shown);
        Assert.DoesNotContain("DefTeamIcon", shown);
    }

    [Fact]
    public void EscapeGoesBackThenToAboutThenQuits()
    {
        Session.Start(null, Session.Missing);
        Assert.Contains("Label Match Previews", Session.Play("tap Fixture\nkey escape\nshow"));
        Assert.Contains("Label About App", Session.Play("key escape\nshow"));
        Session.Play("key escape");
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// Writes a sprite file: the header's length and ASCII text, then six fixed ints, then three
    /// sets. Each set is a NUL-padded 64-byte name, a 0, the following set's name padded the same
    /// way, a 2, and two frames of 17 ints each, starting with 300; the second frame sits 64 to the
    /// right of the first. The sets run first (empty unless given) to held, held to
    /// &lt;&lt;STOP&gt;&gt;, and loop to &lt;&lt;LOOP&gt;&gt;.
    /// </summary>
    static string Sptx(string path, string header, string first = "")
    {
        MemoryStream data = new MemoryStream();
        BinaryWriter w = new BinaryWriter(data);
        w.Write(header.Length); w.Write(Encoding.ASCII.GetBytes(header));
        foreach (int v in new[] { 1, 64, 64, 0, 0, 3 }) w.Write(v);
        foreach (string[] anim in new[] { new[] { first, "held" }, new[] { "held", "<<STOP>>" }, new[] { "loop", "<<LOOP>>" } })
        {
            w.Write(Encoding.ASCII.GetBytes(anim[0].PadRight(64, '\0'))); w.Write(0);
            w.Write(Encoding.ASCII.GetBytes(anim[1].PadRight(64, '\0'))); w.Write(2);
            for (int f = 0; f < 2; f++)
                foreach (int v in new[] { 300, f * 64, 0, f * 64 + 64, 64, 0, 0, 64, 64, 0, 0, 64, 64, 0, 32, 32, 0 }) w.Write(v);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data.ToArray());
        return path;
    }

    /// <summary>One frame after a frame's time (300 ms) has run out.</summary>
    static void Step(int frames)
    {
        for (int i = 0; i < frames; i++) { System.Threading.Thread.Sleep(350); PlayerLoop.Frame(); }
    }

    [Fact]
    public void SpriteXPlaysAndFollowsItsNextSet()
    {
        // Both resets clear static state left by earlier tests, so Single below finds only this
        // test's SpriteX.
        PlayerLoop.Reset();
        SpriteX.ResetCache();
        string dir = Directory.CreateTempSubdirectory().FullName;
        Session.Play("sprite " + Sptx(Path.Combine(dir, "walk.sptx"), "BN1SPT"));
        SpriteX spt = PlayerLoop.components.OfType<SpriteX>().Single();
        SpriteRenderer renderer = (SpriteRenderer)spt.gameObject.GetComponent(typeof(SpriteRenderer));
        Assert.Equal(0, renderer.sprite.rect.x);
        // Expected: two steps reach x 64 and the held set, three more stay on held's frame 1
        // because held is followed by <<STOP>>, and two steps of loop wrap back to its frame 0.
        Step(2);
        Assert.Equal(64, renderer.sprite.rect.x);
        Assert.Equal(1, spt.curAnimation);
        Step(3);
        Assert.Equal(new[] { 1, 1 }, new[] { spt.curAnimation, spt.curFrame });
        spt.Play("loop");
        Step(2);
        Assert.Equal(new[] { 2, 0 }, new[] { spt.curAnimation, spt.curFrame });

        // A second walk.sptx, in another folder and with a BROKEN header, must still give a
        // sprite, so the walk already loaded is reused rather than this file read.
        Session.Play("sprite " + Sptx(Path.Combine(dir, "copy", "walk.sptx"), "BROKEN"));
        Assert.NotNull(((SpriteRenderer)PlayerLoop.components.OfType<SpriteRenderer>().Last()).sprite);
        Session.Play("sprite " + Sptx(Path.Combine(dir, "bad.sptx"), "BROKEN"));
        // A new name with a broken header must leave no SpriteX under that name.
        Assert.Null(SpriteX.FindSpriteX("bad"));
        // A first set named idle must load with no exception in the captured log.
        Assert.DoesNotContain("Exception", Session.Play("sprite " + Sptx(Path.Combine(dir, "named.sptx"), "BN1SPT", "idle")));
    }
}
