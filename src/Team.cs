/*
 * Plain data record for a team with logo path, texture and country ID.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Team {
	public string ID;
	public string Title;
	public string Logo;
	public Texture2D LogoTex;
	public string CountryID;
}
