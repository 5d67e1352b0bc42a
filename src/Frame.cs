/*
 * Holds one animation frame read from a binary stream: its duration, source rectangles, texture
 * index, pivot and extra pivot points, plus a Sprite that is built the first time it is needed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Frame {
	public int m_nFrameSpeed;
	public Rect m_SourceFrame;
	public Rect m_OrigFrame;
	public Rect m_CutFrame;
	public int m_nTextureIndex;
	public Vector2 m_Pivot;
	public UnityScript.Lang.Array m_PropPivotList;
	
	/// <summary>
	/// SpriteX.UpdateSprite fills this on the frame's first draw; Clone leaves it null, so each
	/// copy builds its own Sprite.
	/// </summary>
	public Sprite m_SptCache = null;

	public virtual void  Load(FileReader f) {
		m_nFrameSpeed = f.ReadInt();
		m_SourceFrame = f.ReadRect();
		m_OrigFrame = f.ReadRect();
		m_CutFrame = f.ReadRect();
		m_nTextureIndex = f.ReadInt();
		m_Pivot = f.ReadVec2();
		m_PropPivotList = new UnityScript.Lang.Array();
		// The extra pivots come after the main pivot, as a count followed by that many vectors.
		int count = f.ReadInt();
		for (int i = 0; i < count; i++) {
			m_PropPivotList.Push(f.ReadVec2());
		}
	}

	public virtual Frame  Clone() {
		var	frame = new Frame();
		frame.m_nFrameSpeed = m_nFrameSpeed;
		frame.m_SourceFrame = m_SourceFrame;
		frame.m_OrigFrame = m_OrigFrame;
		frame.m_CutFrame = m_CutFrame;
		frame.m_nTextureIndex = m_nTextureIndex;
		frame.m_Pivot = m_Pivot;
		frame.m_PropPivotList = new UnityScript.Lang.Array();
		Vector2 p;
		for (int i = 0; i < this.m_PropPivotList.length; i++) {
			p = (Vector2)m_PropPivotList[i];
			frame.m_PropPivotList.Push(p);
		}

		return frame;
	}
}
