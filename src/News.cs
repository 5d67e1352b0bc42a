/*
 * Plain data record for a news item with image path, texture and body.
 */
using System;
using UnityEngine;
 

[System.Serializable]
public class News {
	public string ID;
	public string Title;
	public string TitleTrim;
	public string Image;
	public Texture2D ImageTex;
	public string Body;
}
