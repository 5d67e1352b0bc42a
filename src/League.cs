/*
 * Plain data record for a league with logo path, texture and active flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class League {
	public string ID;
	public string Title;
	public string Logo;
	public Texture2D LogoTex;
	public bool Active;
}
