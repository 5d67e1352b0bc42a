/*
 * Turns one XML document from the server into lists of leagues, teams, matches, fixtures,
 * standings and news, then fills in their images. DownloadCache reads the last saved copy from the
 * device, and the Download coroutine fetches a fresh one, parses it and only then overwrites the
 * saved copy. Both set NeedResourceRefresh, because Parse replaces every list with new objects
 * whose textures are null. DownloadResources clears the flag and fetches those textures.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// The app's data, downloaded from the server as one XML file and cached on the device; the
/// images it names are fetched afterwards.
/// </summary>
[System.Serializable]
public class Database
{
	public static string ServerURL = "http://localhost:8700/";

	public string UniqueID;
	public UnityScript.Lang.Array MatchList = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array LeagueList = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array FixtureList = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array StandingList = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array NewsList = new UnityScript.Lang.Array();
	public string AboutText = string.Empty;
	public bool downloading = false;
	public float downloadProgress = 0;
	public bool NeedResourceRefresh = false;

	/// <summary>
	/// Teams by ID, filled by Parse. Matches look their teams up here, and DownloadResources walks
	/// its values for logos.
	/// </summary>
	Hashtable TeamList = new Hashtable();

	string CachePath
	{
		get { return Path.Combine(Application.persistentDataPath, "data.xml"); }
	}

	public virtual void DownloadCache()
	{
		// With no cache file, the held data is left untouched and no refresh is requested.
		if(!File.Exists(CachePath)) return;
		Parse(File.ReadAllText(CachePath));
		NeedResourceRefresh = true;
	}

	/// <summary>
	/// On an error the data already held stays as it was.
	/// </summary>
	public virtual IEnumerator Download()
	{
		downloading = true;
		downloadProgress = 0;
		WWW www = new WWW(ServerURL + "data.xml?uid=" + UniqueID);
		while(!www.isDone)
		{
			downloadProgress = www.progress;
			yield return null;
		}
		downloadProgress = 1;
		if(string.IsNullOrEmpty(www.error))
		{
			// Parse runs before the write, so a response that does not parse throws here and never
			// reaches the cache.
			Parse(www.text);
			File.WriteAllText(CachePath, www.text);
			NeedResourceRefresh = true;
		}
		else Debug.LogWarning("Download failed: " + www.error);
		downloading = false;
	}

	/// <summary>
	/// Fetches each image that is named but not loaded yet, one after another.
	/// </summary>
	public virtual IEnumerator DownloadResources()
	{
		NeedResourceRefresh = false;
		// Built in full before the first yield, so each fetch sets the texture on the object it
		// was gathered from, even if a Parse in between has replaced the lists.
		List<KeyValuePair<string, Action<Texture2D>>> wanted = new List<KeyValuePair<string, Action<Texture2D>>>();
		foreach(object Value in LeagueList)
		{
			League league = (League) Value;
			// league is declared inside the loop, so each lambda captures its own league rather
			// than the last one.
			if(league.LogoTex==null) Want(wanted, league.Logo, tex => league.LogoTex = tex);
		}
		foreach(object Value in TeamList.Values)
		{
			Team team = (Team) Value;
			if(team.LogoTex==null) Want(wanted, team.Logo, tex => team.LogoTex = tex);
		}
		foreach(object Value in NewsList)
		{
			News news = (News) Value;
			if(news.ImageTex==null) Want(wanted, news.Image, tex => news.ImageTex = tex);
		}
		foreach(object Value in StandingList)
		{
			Standing standing = (Standing) Value;
			if(standing.ImageTex==null) Want(wanted, standing.Image, tex => standing.ImageTex = tex);
		}
		foreach(object Value in MatchList)
		{
			MatchInfo match = (MatchInfo) Value;
			if(match.PositionTex==null) Want(wanted, match.Position, tex => match.PositionTex = tex);
		}

		foreach(KeyValuePair<string, Action<Texture2D>> item in wanted)
		{
			WWW www = new WWW(ServerURL + item.Key);
			// Waits for this download before starting the next, so images arrive in the order
			// gathered: leagues, teams, news, standings, matches.
			yield return www;
			// A failed image keeps its texture null, so a later run of DownloadResources asks for
			// it again.
			if(string.IsNullOrEmpty(www.error)) item.Value(www.texture);
			else Debug.LogWarning("Download failed: " + item.Key + ": " + www.error);
		}
	}

	void Want(List<KeyValuePair<string, Action<Texture2D>>> wanted, string path, Action<Texture2D> set)
	{
		// GetAttribute gives an empty string for a missing attribute, so items without an image
		// are skipped here.
		if(!string.IsNullOrEmpty(path)) wanted.Add(new KeyValuePair<string, Action<Texture2D>>(path, set));
	}

	/// <summary>
	/// One element per item, its fields as attributes and its body as text. Matches and standings
	/// are joined to their leagues and teams by ID.
	/// </summary>
	void Parse(string xml)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		XmlElement root = doc.DocumentElement;
		// root["About"] is the first child element named About; with none, AboutText becomes
		// empty.
		AboutText = root["About"]==null ? string.Empty : root["About"].InnerText;

		Hashtable leagues = new Hashtable();
		LeagueList = new UnityScript.Lang.Array();
		foreach(XmlElement e in root.SelectNodes("League"))
		{
			League league = new League();
			league.ID = e.GetAttribute("ID");
			league.Title = e.GetAttribute("Title");
			league.Logo = e.GetAttribute("Logo");
			league.Active = e.GetAttribute("Active")=="true";
			// A repeated ID replaces the earlier league in the lookup, though both stay in
			// LeagueList.
			leagues[league.ID] = league;
			LeagueList.Push(league);
		}

		TeamList = new Hashtable();
		foreach(XmlElement e in root.SelectNodes("Team"))
		{
			Team team = new Team();
			team.ID = e.GetAttribute("ID");
			team.Title = e.GetAttribute("Title");
			team.Logo = e.GetAttribute("Logo");
			team.CountryID = e.GetAttribute("CountryID");
			TeamList[team.ID] = team;
		}

		MatchList = new UnityScript.Lang.Array();
		foreach(XmlElement e in root.SelectNodes("Match"))
		{
			MatchInfo match = new MatchInfo();
			// An ID with no league or team gives null from the Hashtable, so these links may be
			// null. Leagues and teams are read first, whatever their order in the file.
			match.League = (League) leagues[e.GetAttribute("League")];
			match.TeamA = (Team) TeamList[e.GetAttribute("TeamA")];
			match.TeamB = (Team) TeamList[e.GetAttribute("TeamB")];
			match.Title = e.GetAttribute("Title");
			match.PlayDate = e.GetAttribute("PlayDate");
			match.PlayTime = e.GetAttribute("PlayTime");
			match.PlayField = e.GetAttribute("PlayField");
			match.Position = e.GetAttribute("Position");
			// InnerText joins the text of all descendants, not just the element's own text.
			match.BodyText = e.InnerText;
			MatchList.Push(match);
		}

		FixtureList = new UnityScript.Lang.Array();
		foreach(XmlElement e in root.SelectNodes("Fixture"))
		{
			Fixture fixture = new Fixture();
			fixture.ID = e.GetAttribute("ID");
			fixture.Title = e.GetAttribute("Title");
			fixture.DateStr = e.GetAttribute("DateStr");
			fixture.DateObj = new DateTime();
			// A missing or non-date DateStr makes Parse throw here. By then leagues, teams,
			// matches and part of the fixtures are already replaced, while standings and news keep
			// their old contents.
			fixture.DateObj.Set(System.DateTime.Parse(fixture.DateStr, CultureInfo.InvariantCulture));
			fixture.Body = e.InnerText;
			FixtureList.Push(fixture);
		}

		StandingList = new UnityScript.Lang.Array();
		foreach(XmlElement e in root.SelectNodes("Standing"))
		{
			Standing standing = new Standing();
			standing.ID = e.GetAttribute("ID");
			standing.Title = e.GetAttribute("Title");
			standing.Image = e.GetAttribute("Image");
			standing.LeagueID = e.GetAttribute("LeagueID");
			standing.LeagueObj = (League) leagues[standing.LeagueID];
			StandingList.Push(standing);
		}

		NewsList = new UnityScript.Lang.Array();
		foreach(XmlElement e in root.SelectNodes("News"))
		{
			News news = new News();
			news.ID = e.GetAttribute("ID");
			news.Title = e.GetAttribute("Title");
			// A 45-character title becomes its first 40 characters plus "...", 43 in all; titles
			// of 40 or fewer stay whole.
			news.TitleTrim = news.Title.Length>40 ? news.Title.Substring(0, 40)+"..." : news.Title;
			news.Image = e.GetAttribute("Image");
			news.Body = e.InnerText;
			NewsList.Push(news);
		}
	}
}
