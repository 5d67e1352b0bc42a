/*
 * Plays frame animations from a binary sprite file on the attached SpriteRenderer, cutting sprites
 * out of the SpriteSheet textures. Awake parses the file through LoadSptx, or copies the parsed
 * data from an earlier instance with the same file name held in a static cache, and then starts
 * DefaultAnimation. Each Update compares the elapsed time with the current frame's duration,
 * draws, advances the index, and on running past the end lets PlayNext loop, hold or switch by
 * name. Play and PlayNext reach SetAnimation through FindAnimation, and an unknown name falls back
 * to the animation named by the empty string.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

[System.Serializable]
public class SpriteX  : MonoBehaviour {

	public Texture2D[] SpriteSheet;

	public TextAsset AnimationFile;

	public Vector2 offset = new Vector2(0.5f, 0f);

	public int PixelsToUnits = 100;

	public string DefaultAnimation = "";


	private float timer;

	private int sptWidth ;

	private int sptHeight;

	private int safeDist  ;

	private UnityScript.Lang.Array PropIDList  ;

	private UnityScript.Lang.Array AnimationList ;

	private int nCurAnimIndex;

	private int nCurFrame;

	private string ID;

	private bool doPaused;

	
	/// <summary>
	/// This list is shared by every SpriteX; only LoadSptx adds entries, after a valid header, and
	/// ResetCache empties it.
	/// </summary>
	[NonSerializedAttribute]
	private static UnityScript.Lang.Array CachedSpriteXList;

	

	public virtual void Awake() {
		
		ID = AnimationFile.name;
		timer = Time.time;
		// A cached instance for the same file name hands over a deep copy of its data instead of
		// parsing again; Play then overwrites the copied playback state.
		var tmpSpt = FindSpriteX(ID);
		if (tmpSpt == null) LoadSptx(AnimationFile);
		else tmpSpt.Clone(this);
		Play(DefaultAnimation);
		UpdateSprite();
	}

	/// <summary>
	/// Copies the sizes, the prop keys and a deep copy of each Animation into spt, so frames and
	/// their sprite caches are not shared between instances.
	/// </summary>
	public virtual void Clone(SpriteX spt) {
		spt.sptWidth = this.sptWidth;
		spt.sptHeight = this.sptHeight;
		spt.safeDist = this.safeDist;
		spt.nCurAnimIndex = this.nCurAnimIndex;
		spt.nCurFrame = this.nCurFrame;
		int i;
		spt.PropIDList = new UnityScript.Lang.Array();
		for (i = 0; i < this.PropIDList.length; i++)
			spt.PropIDList.Push(this.PropIDList[i]);
		spt.AnimationList = new UnityScript.Lang.Array();
		Animation anim = null;
		for (i = 0; i < this.AnimationList.length; i++) {
			anim = AnimationList[i] as Animation;
			spt.AnimationList.Push(anim.Clone());
		}

	}

	public static void  AddSpriteX(SpriteX spt) {
		if (CachedSpriteXList == null) {
			CachedSpriteXList = new UnityScript.Lang.Array();
		}
		CachedSpriteXList.Push(spt);
	}

	public static SpriteX  FindSpriteX(string id) {
		if (CachedSpriteXList == null)
			return null;
		SpriteX spt = null;
		// This is a linear scan, and the first entry whose ID equals id wins.
		foreach (var o in CachedSpriteXList) {
			spt = o as SpriteX;
			if (spt.ID == id) {
				return spt;
			}
		}
		return null;
	}

	public static void  ResetCache() {
		CachedSpriteXList = new UnityScript.Lang.Array();
	}

	public virtual void Play(string name) {
		// Calling Play always clears the pause.
		paused = false;
		SetAnimation(FindAnimation(name));
	}

	public virtual void  Update() {
		if (nCurAnimIndex < 0 || nCurAnimIndex >= AnimationList.length) {
			Debug.LogWarning("Animation index out of range: " + this.AnimationFile.name);
			return;
		}
		var anim = AnimationList[nCurAnimIndex] as Animation;
		if (nCurFrame >= anim.m_FrameList.length)
			return;

		var frame = anim.m_FrameList[nCurFrame] as Frame;
		// Frame speed is stored in milliseconds, so 100 gives 0.1 seconds.
		float speed = frame.m_nFrameSpeed / 1000.0f;

		if (Time.time - timer >= speed) {
			// Counts the whole frame durations that have passed. For example, 0.25 s elapsed at
			// 0.1 s per frame gives 2, so frames are skipped to keep time. While paused the index
			// stays put, but the timer still restarts.
			int slipped = (int)((Time.time - timer) / speed);
			if (doPaused) slipped = 0;
			// Drawing happens before nCurFrame advances, so the renderer shows the index reached
			// by the previous step.
			UpdateSprite();
			nCurFrame += slipped;
			timer = Time.time;
			// Past the last frame, the animation's next-set rule decides what plays.
			if (nCurFrame >= anim.FrameCount()) {
				PlayNext();
			}
		}//if
	}


	public virtual void  UpdateSprite() {
		if (nCurAnimIndex < 0 || nCurAnimIndex >= AnimationList.length)
			return;
		var anim = AnimationList[nCurAnimIndex] as Animation;
		var frame = anim.m_FrameList[nCurFrame] as Frame;
		var texture = SpriteSheet[frame.m_nTextureIndex];
		var spRender = gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		var src = frame.m_SourceFrame;
		// Converts the stored y to Unity's bottom-left texture origin. For example, a texture
		// height of 512 with y 10 and rect height 50 gives 452.
		src.y = texture.height - src.y - src.height;
		// Each Frame builds its Sprite once and reuses it, so later changes to offset or
		// PixelsToUnits do not reach frames that have already been drawn.
		if (frame.m_SptCache == null) frame.m_SptCache = UnityEngine.Sprite.Create(texture, src, offset, PixelsToUnits);
		spRender.sprite = frame.m_SptCache;
 
	}

	public virtual int  curFrame {
		get {
			return nCurFrame;
		}
		set {
			nCurFrame = value;
			timer = Time.time; ///播放当前帧时，重置timer的值
		}
	}

	public virtual int curAnimation {
		get {
			return nCurAnimIndex;
		}
	}


	public virtual float width {
		get {
			// The result is the source width in world units; for example, 200 pixels at 100
			// PixelsToUnits gives 2.
			var anim = AnimationList[nCurAnimIndex] as Animation;
			var frame = anim.m_FrameList[nCurFrame] as Frame;
			float w = frame.m_SourceFrame.width;
			w /= PixelsToUnits;
			return w;
		}
	}

	public virtual bool  paused {
		get {
			return doPaused;
		}
		set {
			this.doPaused = value;
		}
	}

	public virtual void PlayNext() {
		if (nCurAnimIndex < 0 || nCurAnimIndex >= AnimationList.length)
			return;
		var anim = AnimationList[nCurAnimIndex] as Animation;
		// <<LOOP>> restarts the same animation at frame 0. <<STOP>> parks on the last frame, which
		// Update then keeps redrawing. Any other name switches to that animation.
		switch (anim.m_szNextSet) {
			case "<<LOOP>>":
				nCurFrame = 0;
				break;
			case "<<STOP>>":
				nCurFrame = anim.FrameCount() - 1;
				break;
			default:
				if (!string.IsNullOrEmpty(anim.m_szNextSet))
					SetAnimation(FindAnimation(anim.m_szNextSet));
				else
					SetAnimation(FindAnimation("")); //如果没有配置下一个动画名字，则播放默认的
				break;
		}
	}

	private void  SetAnimation(int index) {
		// An unknown index falls back to the animation named by the empty string; if that is also
		// missing, the out-of-range index is stored and Update only logs a warning.
		if (index < 0 || index >= AnimationList.length) {
			int id = FindAnimation("");
			if (id >= 0 && id < AnimationList.length) {
				SetAnimation(id);
				return;
			}
		}
		nCurFrame = 0;
		nCurAnimIndex = index;
		timer = Time.time;
	}

	/// <summary>
	/// Returns the position of the first animation with the given name, or AnimationList.length
	/// when none matches, which SetAnimation treats as not found.
	/// </summary>
	private int  FindAnimation(string name) {
		int i = 0;
		foreach (var o in AnimationList) {
			var anim = o as Animation;
			if (anim.m_szName == name)
				break;
			i++;
		}
		return i;
	}

	private void  LoadSptx(TextAsset file) {
		var f = new FileReader();
		f.Open(file);
		// The file holds a length-prefixed header tag, version, width, height and safeDist, then a
		// count of length-prefixed prop keys, then a count of animations, each read by
		// Animation.Load.
		int iLen = f.ReadInt();
		string szHead = f.ReadStrSize(iLen);
		if (szHead != "BN1SPT") {
			Debug.LogError("File: " + file.name + " is not a valid SPTX file.");
			// An empty list sends Update into its out-of-range warning and UpdateSprite into its
			// early return; this instance is not cached.
			AnimationList = new UnityScript.Lang.Array();
			return;
		}
		int iVersion = f.ReadInt();
		sptWidth = f.ReadInt();
		sptHeight = f.ReadInt();
		safeDist = f.ReadInt();
		int i;
		string szKey = null;
		int iKeyLen;
		var count = f.ReadInt();
		PropIDList = new UnityScript.Lang.Array();
		for (i = 0; i < count; i++) {
			iKeyLen = f.ReadInt();
			szKey = f.ReadStrSize(iKeyLen);
			PropIDList.Push(szKey);
		}
		AnimationList = new UnityScript.Lang.Array();
		var iAnimCount = f.ReadInt();
		Animation anim = null;
		for (i = 0; i < iAnimCount; i++) {
			anim = new Animation();
			anim.Load(f);
			AnimationList.Push(anim);
		}
		
		// The instance is registered only after a full parse, so later instances with this file
		// name copy from it.
		AddSpriteX(this);
	}



}
