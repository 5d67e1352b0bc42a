/*
 * Holds one named animation read from a binary stream: its name, play type, the name of the
 * animation that follows it, and its frames. Load reads the fields in file order, and Clone
 * deep-copies the frame list so that copies never share Frame objects.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Animation {
	public string m_szName;
	public UnityScript.Lang.Array m_FrameList;
	public int m_PlayType;
	public string m_szNextSet;

	public virtual void  Load(FileReader f) {
		m_szName = f.ReadStrSize(64);
		m_PlayType = f.ReadInt();
		m_szNextSet = f.ReadStrSize(64);

		// The frames follow as a count and then that many Frame records.
		int iCount = f.ReadInt();
		m_FrameList = new UnityScript.Lang.Array();
		Frame frame = null;
		for (int i = 0; i < iCount; i++) {
			frame = new Frame();
			frame.Load(f);
			m_FrameList.Push(frame);
		}
	}

	public virtual Animation  Clone() {
		var	anim = new Animation();
		anim.m_szName = this.m_szName;
		anim.m_PlayType = this.m_PlayType;
		anim.m_szNextSet = this.m_szNextSet;
		anim.m_FrameList = new UnityScript.Lang.Array();
		Frame frame = null;
		for (int i = 0; i < this.m_FrameList.length; i++) {
			frame = m_FrameList[i] as Frame;
			anim.m_FrameList.Push(frame.Clone());
		}
		return anim;
	}

 
	public virtual int FrameCount() {
		return m_FrameList.length;
	}
}
