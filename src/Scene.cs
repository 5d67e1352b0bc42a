using UnityEngine;
using System.Collections;

/// <summary>
/// Base of a page scene: lays out in a space 720 units wide, as tall as the screen's aspect keeps
/// it, and aligns named rects in the current container.
/// </summary>
[System.Serializable]
public class Scene : MonoBehaviour
{
	public GUISkin guiSkin;

	[System.NonSerialized] public static int ALIGN_LEFT = 0;
	[System.NonSerialized] public static int ALIGN_CENTER = 1;
	[System.NonSerialized] public static int ALIGN_TOP = 0;
	[System.NonSerialized] public static int ALIGN_BOTTOM = 2;

	[System.NonSerialized] public static int UX_LEFT = 0;
	[System.NonSerialized] public static int UX_RIGHT = 1;

	protected float ScrWidth;
	protected float ScrHeight;

	Rect container;
	Matrix4x4 matrixBackup;
	Hashtable uxList = new Hashtable();

	public virtual IEnumerator Start()
	{
		ScrWidth = 720;
		ScrHeight = ScrWidth*Screen.height/Screen.width;
		yield break;
	}

	public virtual void OnGUI() {}
	public virtual void WndFunc(int id) {}
	public virtual IEnumerator SwitchUI(int ui, bool enterRight) { yield break; }
	public virtual void Update() {}
	public virtual void SetBackground(Texture2D logo1, Texture2D logo2) {}
	public virtual void DrawBackground() {}
	public virtual void SetDefBackground() {}

	/// <summary>
	/// Scales the ScrWidth x ScrHeight layout space to the real screen; the container is the whole
	/// layout.
	/// </summary>
	public virtual void UIBegin()
	{
		matrixBackup = GUI.matrix;
		GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width/ScrWidth, Screen.height/ScrHeight, 1));
		ContainerUX(new Rect(0, 0, ScrWidth, ScrHeight));
	}

	public virtual void UIEnd()
	{
		GUI.matrix = matrixBackup;
	}

	/// <summary>
	/// Following UX calls align in this rect's size; they stay in the window's own coordinates.
	/// </summary>
	public virtual void ContainerUX(Rect rc)
	{
		container = rc;
	}

	public virtual Rect UX(string name, float x, float y, float w, float h)
	{
		return UX(name, x, y, w, h, ALIGN_LEFT, ALIGN_TOP);
	}

	/// <summary>
	/// ALIGN_CENTER takes x as an offset from the centred position; ALIGN_BOTTOM takes y as an
	/// offset from the bottom edge, so y = height - h + y.
	/// </summary>
	public virtual Rect UX(string name, float x, float y, float w, float h, int alignH, int alignV)
	{
		if(alignH==ALIGN_CENTER) x += (container.width-w)/2;
		if(alignV==ALIGN_BOTTOM) y += container.height-h;
		UXData data = uxList[name] as UXData;
		if(data==null)
		{
			data = new UXData();
			data.name = name;
			uxList[name] = data;
		}
		data.defpos = new Rect(x, y, w, h);
		return data.defpos;
	}
}
