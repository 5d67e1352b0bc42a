/*
 * Plain data record for a standing, linked to its league by ID and object.
 */
using System;
using UnityEngine;
 

[System.Serializable]
public class Standing {
	public string ID;
	public string Title;
	public string Image;
	public Texture2D ImageTex;
	public string LeagueID;
	public League LeagueObj;
}
