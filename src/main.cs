/*
 * Draws a sports app's match previews, league picker, fixtures, standings, news and about pages
 * with Unity's immediate-mode GUI, each frame, from lists held in a Database object. Start creates
 * that Database, loads its cache and opens the match list. OnGUI draws the header, footer tabs and
 * pull-to-refresh feedback, then one or two windows whose ids are the page constants, each filled
 * by WndFunc. Pages change only through SwitchUI, which slides the new window in and the old one
 * out with LeanTween and refuses further switches until half a second has passed. Update handles
 * Escape, resource refreshes and the download-finished sound, while SetBackground,
 * SetDefBackground and DrawBackground animate two faint logos behind the content.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class main : Scene
{
	public Texture2D FooterTex;
	public Texture2D HeaderTex;
	public Texture2D[] FooterIcons;
	public Texture2D BkGradient;
	public Texture2D BannerTex;
    public Texture2D DefTeamIcon1;
    public Texture2D DefTeamIcon2;
    public Texture2D DefBkLogo;
    public Texture2D DefPhoto;
	public Texture2D Panel;
    public Texture2D Line;
    public Texture2D DefStanding;
    public TextAsset DefData;
    public Texture2D RedLine;
	public AudioClip ClickSnd;
	public AudioClip DownloadSnd;
	
	/// <summary>
	/// Page ids. They serve as GUI.Window ids in OnGUI, as the branch key in WndFunc and as indexes
	/// into PageNames, so their values must stay in step with that array.
	/// </summary>
	[System.NonSerialized] public static int UI_MATCHES = 0;
	[System.NonSerialized] public static int UI_DETAIL = 1;
	[System.NonSerialized] public static int UI_MEMBERSHIP = 2;
	[System.NonSerialized] public static int UI_ABOUT = 3;
	[System.NonSerialized] public static int UI_FIXTURE = 4;
	[System.NonSerialized] public static int UI_STANDING = 5;
	[System.NonSerialized] public static int UI_NEWS = 6;
	[System.NonSerialized] public static int UI_LEAGUE = 7;
	[System.NonSerialized] public static int UI_NEWS_READ = 8;
	
	[System.NonSerialized] public static int FLIP_IDLE = 0;
	[System.NonSerialized] public static int FLIP_FADEOUT = 1;
	[System.NonSerialized] public static int FLIP_FADEIN = 2;
	
	/// <summary>
	/// Background logo states used by DrawBackground. LOGO_IN slides a logo quickly toward the
	/// screen, and LOGO_FLOAT makes it drift slowly back and forth.
	/// </summary>
	[System.NonSerialized] public static int LOGO_FLOAT = 0;
	[System.NonSerialized] public static int LOGO_IN = 1;
	[System.NonSerialized] public static int LOGO_OUT = 2;

	/// <summary>
	/// Indexed by page id. SwitchUI copies the entry into the header caption, so entries 1 and 8
	/// give the detail and article pages their own titles.
	/// </summary>
	[System.NonSerialized] public static string[] PageNames = new string[]{"Match Previews", "Match Preview", "Membership", "About App", "Fixtures", "Standings", "News", "Leagues", "News"};
	
    Database db;
	Vector2 scrollPosition = Vector2.zero;
	
	/// <summary>
	/// A value of -1 means no window. PrevUI is only non-negative during the half second in which
	/// SwitchUI animates the old page out.
	/// </summary>
	int CurUI = -1;
	int PrevUI = -1;
	
	MatchInfo CurMatch;
	
	int CurUITween = UX_LEFT;
	int PrevUITween = UX_RIGHT;
	
	string CurPageTitle;
	
	bool OnTransition;
	
	/// <summary>
	/// When null, the match list shows every match. Otherwise only matches whose League.ID equals
	/// this league's ID are counted and drawn. It is set from the league page.
	/// </summary>
	League LimitLeague;
	
	/// <summary>
	/// Two independent floating logos, each with a position, a LOGO_* state and a drift direction
	/// of +1 or -1. SetBackground resets all of them.
	/// </summary>
	Texture2D BkLogo1;
	Texture2D BkLogo2;
	Vector2 BKLPos1 = Vector2.zero;
	Vector2 BKLPos2 = Vector2.zero;
	int BKLState1;
	int BKLState2;
	int BKLDir1;
	int BKLDir2;
	
	/// <summary>
	/// Horizontal offset for standing images; the league title moves by a third of it. SwitchUI
	/// puts it back to 0 on every page change.
	/// </summary>
	int curStanding = 0;
	float standingOffset = 0;
	
	
	float PrevX;
	float PrevY;
	bool MouseDown;
	
	
	int flipState = FLIP_IDLE;
	float flipDir;
	
	string SimNumber;
	string IMEI;
	
	News CurNews;

	/// <summary>
	/// LeanTween moves these rects. OnGUI reads .rect every frame, so the tween shows up as a
	/// sliding window.
	/// </summary>
	LTRect CurWnd;
	LTRect PrevWnd;
	
	
	/// <summary>
	/// Set in Start from the layout size. WndSize is the fixed window size, and OffsetWndSize.y is
	/// updated each frame to the height that remains after the pull-down shift.
	/// </summary>
	float HeaderSize;
	float FooterSize;
	float FIconSize;
	Vector2 WndSize;
	Vector2 OffsetWndSize;
    /// <summary>
    /// Holds db.downloading as it was on the previous frame, so Update can see the moment a
    /// download ends.
    /// </summary>
    bool downloading = false;
	/// <summary>
	/// Pointer position when a press began. The pull-to-refresh gesture uses it, and WndFunc uses
	/// it to tell a tap from a drag.
	/// </summary>
	Vector2 PrevPos;
	bool mouseDown;
	
	public override IEnumerator Start()
	{
        // The Database is built before anything else because OnGUI, WndFunc and Update all
        // dereference db.
        db = new Database();
        db.UniqueID = SystemInfo.deviceUniqueIdentifier;
        db.DownloadCache();
		
		SimNumber = NativeToolbox.SystemKit.GetSimSerialNumber();

		StartCoroutine(base.Start());
		
		// Layout sizes are in ScrWidth by ScrHeight units. For a 720-wide layout the footer is 144
		// tall and each icon is 72, and the window height is ScrHeight minus 234.
		HeaderSize = 90;
		FooterSize = ScrWidth/5;
		FIconSize = FooterSize/2;
		WndSize = new Vector2(ScrWidth, ScrHeight-FooterSize-HeaderSize);
		OffsetWndSize = new Vector2(ScrWidth, ScrHeight-FooterSize-HeaderSize);
		
		// Opens the match list, entering from the left, with the default logo as background.
		if(CurMatch==null)
		{
			StartCoroutine(SwitchUI(UI_MATCHES, false));
			SetBackground(DefBkLogo, null);
		}
		
        yield break;
	}
	
	public override void OnGUI()
	{
        UIBegin();
		int i;
		// The league page draws its own dimmed backdrop, so the floating logos are skipped there.
		if(CurUI!=UI_LEAGUE) DrawBackground();
		
		GUI.DrawTexture(new Rect(0, ScrHeight-FooterSize-300, ScrWidth, 300), BkGradient);
		GUI.DrawTexture(UX("header", 0, 0, ScrWidth, HeaderSize), HeaderTex);
		GUI.Label(UX("cap", 0, 10, 600, 75, ALIGN_CENTER, ALIGN_TOP), CurPageTitle, guiSkin.GetStyle("cap"));

        //Menu Button
		if(CurUI!=UI_ABOUT && GUI.Button(UX("menu", 10, 10, 70, 70), string.Empty, guiSkin.GetStyle("menu")))
        {
			// The menu button is not drawn at all on About, because the condition short-circuits.
			// From matches it opens About; from a news article it returns to the list; from a
			// match detail it returns to matches; from any other page it opens About entering from
			// the right.
			if(CurUI==UI_MATCHES) StartCoroutine(SwitchUI(UI_ABOUT, false));
			else if(CurUI==UI_NEWS_READ) { StartCoroutine(SwitchUI(UI_NEWS, false)); SetDefBackground(); }
			else if(CurUI==UI_DETAIL)
			{
				StartCoroutine(SwitchUI(UI_MATCHES, false)); SetDefBackground();
			}
			else { StartCoroutine(SwitchUI(UI_ABOUT, true)); SetDefBackground(); }
        }

        //Menu Footer
		GUI.DrawTexture(UX("footer", 0, 0, ScrWidth, FooterSize, ALIGN_LEFT, ALIGN_BOTTOM), FooterTex);
		
		// The Match tab toggles: on the match list it opens the league picker, on the league
		// picker it returns to matches from the right, and elsewhere it goes to matches from the
		// left.
		if(GUI.Button(UX("tab1", 0, 0, FooterSize, FooterSize, ALIGN_LEFT, ALIGN_BOTTOM), "Match", guiSkin.GetStyle("sqrbut")))
		{
			if (CurUI == UI_MATCHES) StartCoroutine(SwitchUI(UI_LEAGUE, false)); else
            if (CurUI != UI_LEAGUE)
            {
                StartCoroutine(SwitchUI(UI_MATCHES, false));
                SetDefBackground();
            }
            else
            {
                StartCoroutine(SwitchUI(UI_MATCHES, true)); 
                SetDefBackground();
            }
		}
		
		if(GUI.Button(UX("tab2", FooterSize, 0, FooterSize, FooterSize, ALIGN_LEFT, ALIGN_BOTTOM), "Fixture", guiSkin.GetStyle("sqrbut")))
		{
			StartCoroutine(SwitchUI(UI_FIXTURE, true)); SetDefBackground();
		}
		
		if(GUI.Button(UX("tab3", FooterSize*2, 0, FooterSize, FooterSize, ALIGN_LEFT, ALIGN_BOTTOM), "Standing", guiSkin.GetStyle("sqrbut")))
		{
			StartCoroutine(SwitchUI(UI_STANDING, true)); SetDefBackground();
		}
		if(GUI.Button(UX("tab4", FooterSize*3, 0, FooterSize, FooterSize, ALIGN_LEFT, ALIGN_BOTTOM), "News", guiSkin.GetStyle("sqrbut")))
		{
			StartCoroutine(SwitchUI(UI_NEWS, true)); SetDefBackground();
		}

        
		if(GUI.Button(UX("tab5", FooterSize*4, 0, FooterSize, FooterSize, ALIGN_LEFT, ALIGN_BOTTOM), "About", guiSkin.GetStyle("sqrbut")))
		{
			StartCoroutine(SwitchUI(UI_ABOUT, true)); SetDefBackground();
		}
		
		// Each icon is centred in its footer cell. With FooterSize 144 and FIconSize 72, icon 2
		// sits at x = 288 + 36 = 324.
		for(i=0; i<5; i++) GUI.DrawTexture(UX("ficon"+i, FooterSize*i+(FooterSize-FIconSize)/2, FIconSize*1.3f-FooterSize, FIconSize, FIconSize, ALIGN_LEFT, ALIGN_BOTTOM), FooterIcons[i]);
		
		
		// Pull to refresh. A press arms the gesture only while content is scrolled to the top.
		// pullDown then holds how far the pointer has moved down; mouse y grows upward, so that is
		// PrevPos.y minus the current y. It restarts from 0 every frame.
		float pullDown = 0;
		if(Input.GetMouseButtonDown(0) && !mouseDown)
		{
            PrevPos = Input.mousePosition;
			if (scrollPosition.y == 0) mouseDown = true;
		}
		if(mouseDown && CurUI!=UI_ABOUT)
		{
			Vector2 v2Pos = Input.mousePosition;
			// Moving upward leaves pullDown at 0, so the windows never shift up.
			if(v2Pos.y>=PrevPos.y) {}
			else pullDown = PrevPos.y-v2Pos.y;
		}
		// Releasing after pulling more than 120 units starts a download, unless one is already
		// running. While the pointer is still held, the hint label shows instead.
		if (Input.GetMouseButtonUp(0))
		{
			mouseDown = false;
			if(pullDown > 120 && !db.downloading)
			{
				StartCoroutine(db.Download());
			}
		}
		else if(pullDown > 120 && !db.downloading) GUI.Label(UX("doupdate", 0, HeaderSize-5, 400, 50, ALIGN_CENTER, ALIGN_TOP), "Release to Update...", guiSkin.GetStyle("sml_center"));

		// While downloading, the red bar grows as 20 + ScrWidth * progress; at 0.5 with ScrWidth
		// 720 it is 380 wide. pullDown is forced to 80 so the windows stay lowered, leaving room
		// for the spinner.
		if(db.downloading)
		{
			GUI.DrawTexture(new Rect(0, 0, 20+ScrWidth*db.downloadProgress, 6), RedLine);

			GUI.Label(UX("updating", 0, HeaderSize-5, 400, 50, ALIGN_CENTER, ALIGN_TOP), "Updating...", guiSkin.GetStyle("sml_center"));

			Rect rotaterRect = UX("refresh", -100, HeaderSize+5, 55, 55, ALIGN_CENTER, ALIGN_TOP);
			pullDown = 80;

			Matrix4x4 matrixBackup = GUI.matrix;
			Vector2 guiRotationPoint = rotaterRect.center;
			
			// The pivot is converted from layout units to screen pixels before rotating. The angle
			// -Time.time*200 turns the spinner 200 degrees per second, and the matrix is restored
			// so later controls are drawn unrotated.
			guiRotationPoint.x = guiRotationPoint.x*Screen.width/ScrWidth; 
			guiRotationPoint.y = guiRotationPoint.y*Screen.height/ScrHeight;
			
			GUIUtility.RotateAroundPivot(-Time.time*200, guiRotationPoint);
			GUI.Button(rotaterRect, string.Empty, guiSkin.GetStyle("refresh"));
			GUI.matrix = matrixBackup;
		}

		// Both windows move down by pullDown and shrink by the same amount, so their bottom edge
		// stays above the footer. WndFunc reads the new height through OffsetWndSize.y.
		Rect newCurWnd = CurWnd.rect;
		Rect newPrevWnd = PrevWnd.rect;

		newCurWnd.y += pullDown; newCurWnd.height -= pullDown;
		newPrevWnd.y += pullDown; newPrevWnd.height -= pullDown;


		OffsetWndSize.y = newCurWnd.height;
		// During a transition both windows are drawn, each calling WndFunc with its own page id.
		if(CurUI>=0) GUI.Window(CurUI, newCurWnd, WndFunc, string.Empty);
		if(PrevUI>=0) GUI.Window(PrevUI, newPrevWnd, WndFunc, string.Empty);
		
        UIEnd();
	}

	
	/// <summary>
	/// Works in two passes. The first pass totals allHeight, the scroll content height for the
	/// page. The second begins the scroll view and draws, advancing posY by similar steps. Values
	/// found in the first pass, such as aspectHeight, textHeight and PositionTex, are reused while
	/// drawing.
	/// </summary>
	public override void WndFunc(int id)
	{
		ContainerUX(new Rect(0, HeaderSize, OffsetWndSize.x, OffsetWndSize.y));
		float sizeY = 180;
		float allHeight = 0;
		int matchCount = 0;
		
		float posY = 0;
		MatchInfo match = null;
		League league = null;
		
		float textHeight = 0;
		Texture2D tex = null;
		float aspectHeight = 0;
		
		Fixture fixture = null;
		Standing standing = null;
		News news = null;
		
		Texture2D PositionTex = null;
		
		// A pointer more than 15 units from where the press began counts as a drag. Row buttons
		// then ignore the click so the list can scroll.
		bool touchMove = Vector2.Distance(Input.mousePosition, PrevPos) > 15f;
		
		if(id == UI_MATCHES)
		{
			// With a league filter, only matches from that league are counted. The count sizes the
			// content and decides whether the empty-list message appears.
			if(LimitLeague==null) matchCount = db.MatchList.length;
			else
			{
				matchCount = 0;
				foreach(object Value in db.MatchList)
				{
					match = (MatchInfo) Value;
					if(match.League.ID==LimitLeague.ID) matchCount++;
				}
			}
			allHeight = sizeY*matchCount;
		}
		else if(id == UI_DETAIL)
		{
			PositionTex = CurMatch.PositionTex;
			// The image is scaled to width ScrWidth-40 while keeping its aspect ratio. An 800x400
			// image at ScrWidth 720 becomes 680 by 340.
			if(PositionTex!=null) aspectHeight = PositionTex.height*(ScrWidth-40)/PositionTex.width;
			else aspectHeight = 10;
			textHeight = guiSkin.GetStyle("Label").CalcHeight(new GUIContent(CurMatch.BodyText), ScrWidth-60);
			// The 200 covers the title, date and field rows (50 + 35 + 70) and the 20 gap below
			// the image, plus a margin.
			allHeight = 200+aspectHeight+textHeight;
		}
		else if(id == UI_MEMBERSHIP)
		{
			allHeight = 1000;
		}
		else if(id == UI_ABOUT)
		{
			textHeight = guiSkin.label.CalcHeight(new GUIContent(db.AboutText), ScrWidth-30);
			allHeight = textHeight+300;
		}
		else if(id == UI_FIXTURE)
		{
			// Each fixture adds its wrapped body height plus a fixed allowance for its title and
			// box padding.
			foreach(object Value in db.FixtureList)
			{
				fixture = (Fixture) Value;
				aspectHeight = guiSkin.label.CalcHeight(new GUIContent(fixture.Body), ScrWidth-20);
				if(fixture==null) continue;
				allHeight += aspectHeight;
				allHeight += 120;
			}
		}
		else if(id == UI_STANDING)
		{
			// Each standing adds an 80-unit banner area, plus its image scaled to the full
			// ScrWidth, or 90 for the "still downloading" placeholder.
			foreach(object Value in db.StandingList)
			{
				standing = (Standing) Value;
				tex = standing.ImageTex;
				if(tex==null) allHeight += 90;
				else
				{
					aspectHeight = tex.height*ScrWidth/tex.width;
					allHeight += aspectHeight;
				}
				allHeight += 80;
			}
		}
		else if(id == UI_NEWS)
		{
			allHeight = sizeY*db.NewsList.length;
		}
		else if(id == UI_LEAGUE)
		{
			matchCount = db.LeagueList.length;
			// One extra row makes room for the "All Reviews" button above the leagues.
			allHeight = sizeY*(matchCount+1);
		}
		else if(id == UI_NEWS_READ)
		{
			news = CurNews;
			// With no article selected, the method returns before BeginScrollView, so the scroll
			// view is never begun and nothing is drawn.
			if(news==null) return;
			textHeight = guiSkin.GetStyle("big").CalcHeight(new GUIContent(news.Title), ScrWidth-60)+20;
			allHeight = textHeight+20;
			tex = news.ImageTex;
			if(news.ImageTex!=null) aspectHeight = news.ImageTex.height*(ScrWidth-40)/news.ImageTex.width;
			else aspectHeight = 10;
			if(news.ImageTex!=null) allHeight+=aspectHeight+20;
			allHeight += guiSkin.GetStyle("Label").CalcHeight(new GUIContent(news.Body), ScrWidth-60)+20;
		}
		
		// The viewport covers the whole layout, and the content is ScrWidth-20 wide and allHeight
		// tall, with neither scrollbar forced.
		scrollPosition = GUI.BeginScrollView(new Rect(0, 0, ScrWidth, ScrHeight), scrollPosition, new Rect(0, 0, ScrWidth-20, allHeight), false, false);
		
		// Touch drags move the scroll position directly, so dragging a finger up moves toward
		// later content.
		if(Input.touches.Length>0)
		{
			Touch tch = Input.touches[0];
			if(tch.phase==TouchPhase.Moved)
			{
				scrollPosition.y += tch.deltaPosition.y;
			}
		}
		
		if(id == UI_MATCHES)
		{
			// The loop walks the whole list so that "Match #" shows the match's position in the
			// full list. Entries that are filtered out or null do not advance posY.
			for(int index=0; index<db.MatchList.length; index++)
			{
				match = (MatchInfo) db.MatchList[index];
				if(match==null) continue;
				else if(LimitLeague!=null && match.League.ID!=LimitLeague.ID)
				{
					continue;
				}
				// The button is drawn before !touchMove is tested, so a row stays visible during a
				// drag and only the click is ignored.
				if(GUI.Button(new Rect(0, posY, ScrWidth-10, sizeY), match.Title, guiSkin.GetStyle("bar")) && !touchMove)
				{
					CurMatch = match;
					StartCoroutine(SwitchUI(UI_DETAIL, true));
					SetBackground(match.TeamA.LogoTex, match.TeamB.LogoTex);
					scrollPosition.y = 0;
				}
				GUI.Label(new Rect(20, posY+12, 100, 20), "Match #"+(index+1), guiSkin.GetStyle("vsml"));
				GUI.Label(new Rect(ScrWidth/2-300, posY+25, 600, 30), match.PlayDate+"  "+match.PlayTime, guiSkin.GetStyle("sml_center"));
				GUI.Label(new Rect(ScrWidth/2-200, posY+130, 400, 30), match.PlayField, guiSkin.GetStyle("vsml"));
				if(match.TeamA.LogoTex!=null) GUI.DrawTexture(new Rect(10, posY+75, sizeY*0.5f, sizeY*0.5f), match.TeamA.LogoTex);
				else GUI.DrawTexture(new Rect(10, posY+75, sizeY*0.5f, sizeY*0.5f), DefTeamIcon1);
				if(match.TeamB.LogoTex!=null) GUI.DrawTexture(new Rect(ScrWidth-sizeY*0.5f-20, posY+75, sizeY*0.5f, sizeY*0.5f), match.TeamB.LogoTex);
				else GUI.DrawTexture(new Rect(ScrWidth-sizeY*0.5f-20, posY+75, sizeY*0.5f, sizeY*0.5f), DefTeamIcon2);
				
				posY += sizeY;
			}
		
			// matchCount comes from the first pass. When no match shows, either in total or in the
			// chosen league, a message and a Refresh button appear.
			if(matchCount<=0)
			{
				GUI.Label(new Rect(200, posY, ScrWidth-400, 100), "No match review, please connect to Internet.", guiSkin.GetStyle("sml_center"));
				if(GUI.Button(UX("mat.refresh", 0, posY+140, 350, 90, ALIGN_CENTER, ALIGN_TOP), "Refresh")) StartCoroutine(db.Download());
			}
		}
		else if(id == UI_LEAGUE)
		{
			// The footer texture at 70% alpha dims the whole page behind the league buttons. Alpha
			// goes back to 1 before the buttons are drawn.
			float fade = 0.7f;
			Color col = GUI.color;
			col.a = fade;
			GUI.color = col;

			GUI.DrawTexture(new Rect(0, 0, ScrWidth, ScrHeight), FooterTex);
			
			fade = 1;
			col = GUI.color;
			col.a = fade;
			GUI.color = col;
			
			
			// Clears the league filter and returns to the full match list.
			if(GUI.Button(new Rect(0, posY, ScrWidth-10, sizeY), "All Reviews", guiSkin.GetStyle("bar")))
			{
				LimitLeague = null;
				StartCoroutine(SwitchUI(UI_MATCHES, true));
				SetDefBackground();
				scrollPosition.y = 0;
			}
			posY += sizeY;
			
			for(int index=0; index<matchCount; index++)
			{
				league = (League) db.LeagueList[index];
				
				if(GUI.Button(new Rect(0, posY, ScrWidth-10, sizeY), league.Title, guiSkin.GetStyle("bar")))
				{
					LimitLeague = league;
					StartCoroutine(SwitchUI(UI_MATCHES, true));
					SetBackground(league.LogoTex, null);
					scrollPosition.y = 0;
				}
				if(league.LogoTex!=null) GUI.DrawTexture(new Rect(10, posY+15, sizeY-20, sizeY-30), league.LogoTex);
				posY += sizeY;
			}
			
			if(matchCount<=0)
			{
				GUI.Label(new Rect(200, posY, ScrWidth-400, 100), "No match review, please connect to Internet.", guiSkin.GetStyle("sml_center"));
			}
		}
		else if(id == UI_DETAIL)
		{
			// Depends on CurMatch having been set before the switch, as the match list does.
			match = CurMatch;
			
			if(match.TeamA.LogoTex!=null) GUI.DrawTexture(new Rect(10, posY+10, sizeY*0.5f, sizeY*0.5f), match.TeamA.LogoTex);
			else GUI.DrawTexture(new Rect(10, posY+10, sizeY*0.5f, sizeY*0.5f), DefTeamIcon1);
			if(match.TeamB.LogoTex!=null) GUI.DrawTexture(new Rect(ScrWidth-sizeY*0.5f-10, posY+10, sizeY*0.5f, sizeY*0.5f), match.TeamB.LogoTex);
			else GUI.DrawTexture(new Rect(ScrWidth-sizeY*0.5f-10, posY+10, sizeY*0.5f, sizeY*0.5f), DefTeamIcon2);
			
			
			GUI.Label(new Rect((ScrWidth-500)/2, posY, 500, 50), match.Title, guiSkin.GetStyle("big"));
			posY += 50;
			GUI.Label(new Rect(150, posY, 400, 30), match.PlayDate, guiSkin.GetStyle("sml"));
			GUI.Label(new Rect(ScrWidth-550, posY, 400, 30), match.PlayTime, guiSkin.GetStyle("sml_right"));
			posY += 35;
			GUI.Label(new Rect((ScrWidth-400)/2, posY, 400, 30), match.PlayField, guiSkin.GetStyle("sml_center"));
			posY += 70;
			
			if(PositionTex!=null) GUI.DrawTexture(new Rect(15, posY, ScrWidth-40, aspectHeight), PositionTex);
			posY += aspectHeight+20;
			GUI.Label(new Rect(30, posY, ScrWidth-60, textHeight), match.BodyText);
		}
		else if(id == UI_NEWS_READ)
		{
			// The title height is worked out exactly as in the first pass, and aspectHeight is
			// taken from that pass.
			news = CurNews;
			textHeight = guiSkin.GetStyle("big").CalcHeight(new GUIContent(news.Title), ScrWidth-60)+20;
			GUI.Label(new Rect(30, posY, ScrWidth-60, textHeight), news.Title, guiSkin.GetStyle("big"));
			posY += textHeight+20;
			
			
			if(news.ImageTex!=null) GUI.DrawTexture(new Rect(15, posY, ScrWidth-40, aspectHeight), news.ImageTex);
			posY += aspectHeight+20;
			
			textHeight = guiSkin.GetStyle("Label").CalcHeight(new GUIContent(news.Body), ScrWidth-60)+20;
			GUI.Label(new Rect(30, posY, ScrWidth-60, textHeight), news.Body);
		}
		else if(id == UI_ABOUT)
		{
			GUI.Label(UX("about.cap", 0, posY, 500, 50, ALIGN_CENTER, ALIGN_TOP), "Goals App အေၾကာင္း", guiSkin.GetStyle("big"));
			posY += 100;
			GUI.Label(new Rect(15, posY, ScrWidth-30, textHeight), db.AboutText);
			posY += textHeight+30;
			
			// Opens the developer's web page in the system browser.
			if(GUI.Button(new Rect(15, posY, ScrWidth-30, 200), "developed by Harbor Apps\nwww.harborapps.example", guiSkin.GetStyle("link")))
			{
				Application.OpenURL("http://www.harborapps.example");
			}
		}
		else if(id == UI_MEMBERSHIP)
		{
			GUI.Label(UX("member.cap", 0, posY, 500, 50, ALIGN_CENTER, ALIGN_TOP), "Subscribe Membership", guiSkin.GetStyle("big"));
			posY += 100;
			GUI.Label(UX("member.desc", 15, posY, ScrWidth-30, 200), "ဤ Subscribe ကုိ ႏွိပ္႐ုံျဖင့္ တစ္ပတ္တာ ပြဲစဥ္မ်ားကုိ က်ပ္ေငြ ၅၀၀ ႏႈန္းျဖင့္သာ ၾကည့္႐ႈႏုိင္မည္ ျဖစ္သည္။ေငြေဘာလုံး၏ ပြဲစဥ္မ်ားကုိ ၾကည့္႐ႈလုိပါက တစ္ပတ္လွ်င္ က်ပ္ေငြ ၅၀၀ ႏႈန္းသာ ကုန္က်မည္ ျဖစ္ပါသည္။");
			posY += 250;
			
			GUI.Button(UX("member.sub", 0, posY, 512, 88, ALIGN_CENTER, ALIGN_TOP), "Subscribe");
		}
		else if(id == UI_FIXTURE)
		{
			// Prints the empty-list message and then runs the loop, which draws nothing.
			if(db.FixtureList.length==0) GUI.Label(new Rect(200, posY, ScrWidth-400, 100), "No new fixture this week.", guiSkin.GetStyle("sml_center"));
			
			foreach(object Value in db.FixtureList)
			{
				fixture = (Fixture) Value;
				// Layout of one fixture: an 80-unit title, then a box sized to the body plus 40
				// units of padding, with the body text drawn 20 units inside it.
				GUI.Label(new Rect(0, posY, ScrWidth, 50), fixture.Title, guiSkin.GetStyle("big"));
				posY += 80;
				aspectHeight = guiSkin.label.CalcHeight(new GUIContent(fixture.Body), ScrWidth-20);
				GUI.Box(new Rect(5, posY, ScrWidth-25, aspectHeight+40), string.Empty);
				posY += 10;
				GUI.Label(new Rect(20, posY+10, ScrWidth-20, aspectHeight), fixture.Body, guiSkin.GetStyle("center"));
				posY += aspectHeight+10;	
				posY += 30;
			}
		}
		else if(id == UI_STANDING)
		{
			if(db.StandingList.length==0) GUI.Label(new Rect(200, posY, ScrWidth-400, 100), "No standing data downloaded.", guiSkin.GetStyle("sml_center"));
			else
			{
                // bannerY keeps each row's top before posY moves past the banner area. The banner
                // and league title are drawn after the image, so they sit on top at that row's
                // top.
                float bannerY = 0;
				foreach(object Value in db.StandingList)
				{
					standing = (Standing) Value;
                    bannerY = posY;
					posY += 80;
                    tex = standing.ImageTex;
                    if (tex == null)
                    {
                        GUI.Label(new Rect(200, posY, ScrWidth - 400, 50), "Still downloading standing data...", guiSkin.GetStyle("sml_center"));
                        posY += 90;
                    }
                    else
                    {
                        // The height is scaled from the full ScrWidth even though the image is
                        // drawn ScrWidth-10 wide.
                        aspectHeight = tex.height * ScrWidth / tex.width;
                        GUI.DrawTexture(new Rect(standingOffset + 5, posY, ScrWidth - 10, aspectHeight), tex);
                        posY += aspectHeight;
                    }
                    if (standing.LeagueObj != null)
                    {
                        // The league title moves at a third of the image offset.
                        float offsetBanner = standingOffset / 3;
                        GUI.DrawTexture(new Rect(0, bannerY, ScrWidth, 100), BannerTex);
                        GUI.Label(new Rect(offsetBanner, bannerY, ScrWidth, 50), standing.LeagueObj.Title, guiSkin.GetStyle("big"));
                    }
				}
			}
		}
		else if(id == UI_NEWS)
		{
			// Each news item is a sizeY-tall button with an optional thumbnail at its left.
			for(int index=0; index<db.NewsList.length; index++)
			{
				news = (News) db.NewsList[index];
				if(GUI.Button(new Rect(0, posY, ScrWidth-10, sizeY), news.TitleTrim, guiSkin.GetStyle("bpnl")) && !touchMove)
				{
					CurNews = news;
					StartCoroutine(SwitchUI(UI_NEWS_READ, true));
					scrollPosition.y = 0;
				}
				if(news.ImageTex!=null)
				{
					// allHeight and textHeight are reused here as the thumbnail's width and
					// height. The thumbnail first gets width 120, and if that makes it taller than
					// sizeY-40 (140) the height is clamped and the width recomputed. A 300x600
					// image gives 120x240, which becomes 70x140 and is drawn at x 35, vertically
					// centred.
					allHeight = 120;
					textHeight = news.ImageTex.height*allHeight/news.ImageTex.width;
					if(textHeight>sizeY-40)
					{
						textHeight = sizeY-40;
						allHeight = news.ImageTex.width*textHeight/news.ImageTex.height;
					}
				}
				if(news.ImageTex!=null) GUI.DrawTexture(new Rect(10+(120-allHeight)/2, posY+(sizeY-textHeight)/2, allHeight, textHeight), news.ImageTex);
				posY += sizeY;
                
			}
			
			// Shown below the (empty) list when there are no news items.
			if(db.NewsList.length==0) GUI.Label(new Rect(0, posY, ScrWidth, 100), "No News Section.", guiSkin.GetStyle("sml_center"));
		}
		
		GUI.EndScrollView();
	}
	
	
	
	/// <summary>
	/// Only this coroutine changes CurUI. The new window tweens in over 0.4 s while the old one
	/// tweens out in the opposite direction, and both are drawn until the 0.5 s wait ends.
	/// </summary>
	public override IEnumerator SwitchUI(int ui, bool enterRight)
	{
		// Switching to the current page, or during a transition, does nothing. Taps and Escape
		// presses cannot pile up this way.
		if(ui==CurUI || OnTransition) yield break;
		
		((AudioSource) gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(ClickSnd);
		// Needs an AudioSource on the same GameObject for the click sound.
		OnTransition = true;
		
		mouseDown = false;
		standingOffset = 0;
		
		// Resets the pull gesture and the standing offset so the new page starts unshifted.
		CurPageTitle = PageNames[ui];
		
		float enterTweenTime = 0.4f;
		// With enterRight the new window starts at x = ScrWidth and the old one leaves toward
		// -ScrWidth. Otherwise the directions are mirrored. Both rects are rebuilt at their start
		// positions.
		if(enterRight)
		{
			CurWnd = new LTRect(ScrWidth, HeaderSize, WndSize.x, WndSize.y);
			LeanTween.move(CurWnd, new Vector2(0, HeaderSize), enterTweenTime, new object[]{"ease", LeanTweenType.easeInQuad});
			PrevWnd = new LTRect(0, HeaderSize, WndSize.x, WndSize.y);
			LeanTween.move(PrevWnd, new Vector2(-ScrWidth, HeaderSize), enterTweenTime, new object[]{"ease", LeanTweenType.easeInQuad});
		}
		else
		{
			CurWnd = new LTRect(-ScrWidth, HeaderSize, WndSize.x, WndSize.y);
			LeanTween.move(CurWnd, new Vector2(0, HeaderSize), enterTweenTime, new object[]{"ease", LeanTweenType.easeInQuad});
			PrevWnd = new LTRect(0, HeaderSize, WndSize.x, WndSize.y);
			LeanTween.move(PrevWnd, new Vector2(ScrWidth, HeaderSize), enterTweenTime, new object[]{"ease", LeanTweenType.easeInQuad});
		}
		
		PrevUI = CurUI;
		CurUI = ui;
		
		// Waits a little longer than the tween, so the old window is off screen before PrevUI is
		// cleared and switching is allowed again.
		yield return new WaitForSeconds(0.5f);
		
		PrevUI = -1;
		OnTransition = false;
	}

    public override void Update()
    {
		// Checked every frame. Whenever the flag is set, another DownloadResources coroutine
		// starts.
		if (db.NeedResourceRefresh) StartCoroutine(db.DownloadResources());

		// GetKeyDown is true only on the frame the key goes down, so a held key acts once. Presses
		// during a transition are ignored by SwitchUI.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape goes from a news article back to the list, quits the app from About, opens
			// About from the match list, and goes to the match list from any other page.
			if (CurUI == UI_NEWS_READ) StartCoroutine(SwitchUI(UI_NEWS, false));
			else if (CurUI == UI_ABOUT) Application.Quit();
			else if (CurUI == UI_MATCHES) StartCoroutine(SwitchUI(UI_ABOUT, false));
			else StartCoroutine(SwitchUI(UI_MATCHES, false));
		}

		// The sound plays once, on the frame db.downloading goes from true to false.
		if (downloading == true && db.downloading == false)
		{
			((AudioSource)gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(DownloadSnd);
		}

		downloading = db.downloading;
    }


    /// <summary>
    /// Logo 1 starts at (500, 800) and moves up-left at 80 units/s until y drops below 500, about
    /// 3.75 s. Logo 2 starts at (-500, -300) and moves down-right until y passes 0, also about 3.75
    /// s. A null logo still animates but is not drawn.
    /// </summary>
    public override void SetBackground(Texture2D logo1, Texture2D logo2)
    {
        BKLPos1.x = 500;
        BKLPos1.y = 800;
        BKLState1 = LOGO_IN;
        BKLDir1 = 1;
        BkLogo1 = logo1;
        BKLPos2.x = -500;
        BKLPos2.y = -300;
        BKLState2 = LOGO_IN;
        BKLDir2 = 1;
        BkLogo2 = logo2;
    }

    /// <summary>
    /// Logos are drawn 600 wide at 10% alpha, and alpha returns to 1 afterwards. The positions
    /// advance every time this runs, and OnGUI can run several times per frame, once for each GUI
    /// event.
    /// </summary>
    public override void DrawBackground()
    {
        float baseWidth = 600;
        float baseHeight;
        float alpha = 0.1f;
        Color col = GUI.color;
        col.a = alpha;
        GUI.color = col;

        if (BkLogo1 != null)
        {
            // The height keeps the logo's aspect ratio at the base width.
            baseHeight = BkLogo1.height * baseWidth / BkLogo1.width;
            GUI.DrawTexture(new Rect(BKLPos1.x, BKLPos1.y, baseWidth, baseHeight), BkLogo1);
        }
        if (BkLogo2 != null)
        {
            baseHeight = BkLogo2.height * baseWidth / BkLogo2.width;
            GUI.DrawTexture(new Rect(BKLPos2.x, BKLPos2.y, baseWidth, baseHeight), BkLogo2);
        }

        alpha = 1;
        col = GUI.color;
        col.a = alpha;
        GUI.color = col;

        // Logo 1 enters floating near x 200, then drifts diagonally at 10 units/s. It reverses
        // above x 300 and below x 100, so it moves back and forth along one diagonal.
        if (BKLState1 == LOGO_IN)
        {
            BKLPos1 += new Vector2(-1, -1) * Time.deltaTime * 80;
            if (BKLPos1.y < 500) BKLState1 = LOGO_FLOAT;
        }
        else if (BKLState1 == LOGO_FLOAT)
        {
            BKLPos1 += new Vector2(1, -1) * BKLDir1 * Time.deltaTime * 10;
            if (BKLPos1.x > 300) BKLDir1 = -1;
            else if (BKLPos1.x < 100) BKLDir1 = 1;
        }
        // Logo 2 enters floating near x -200 and bounces between x -300 and -100 in the same way,
        // moving along (-1, 1) times its direction.
        if (BKLState2 == LOGO_IN)
        {
            BKLPos2 += new Vector2(1, 1) * Time.deltaTime * 80;
            if (BKLPos2.y > 0) BKLState2 = LOGO_FLOAT;
        }
        else if (BKLState2 == LOGO_FLOAT)
        {
            BKLPos2 += new Vector2(-1, 1) * BKLDir2 * Time.deltaTime * 10;
            if (BKLPos2.x > -100) BKLDir2 = 1;
            else if (BKLPos2.x < -300) BKLDir2 = -1;
        }
    }

    /// <summary>
    /// Picks a random active league for logo 1 and the next active league, wrapping to the first,
    /// for logo 2. With three active leagues and picked 2, logo 2 comes from index 0.
    /// </summary>
    public override void SetDefBackground()
    {
        UnityScript.Lang.Array list = new UnityScript.Lang.Array();
        League leagueObj = null;
        foreach (object Value in db.LeagueList)
        {
            leagueObj = (League)Value;
            if (leagueObj.Active)
            {
                list.Push(leagueObj);
            }
        }
        // The int overload of Random.Range excludes its upper bound, so picked is always a valid
        // index when the list is not empty.
        int picked = UnityEngine.Random.Range(0, list.length);
        Texture2D tex = null;
        Texture2D tex2 = null;
        if (list.length > 0)
        {
            leagueObj = (League)list[picked];
            tex = leagueObj.LogoTex;
        }

        // A second logo is chosen only when there are at least two active leagues; otherwise logo
        // 2 stays null and is not drawn.
        if (list.length > 1)
        {
            if (picked < list.length - 1)
            {
                leagueObj = (League)list[picked + 1];
            }
            else
            {
                leagueObj = (League)list[0];
            }
            tex2 = leagueObj.LogoTex;
        }
        // If no league was active, or the picked league has no logo, logo 1 falls back to
        // DefBkLogo.
        if (tex == null) tex = DefBkLogo;


        SetBackground(tex, tex2);
    }
}
