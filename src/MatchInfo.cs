/*
 * A parsed match: league and teams as objects, text fields as read, and its fetched Position
 * image.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MatchInfo {
	public League League;
	public string Title;
	public Team TeamA;
	public Team TeamB;
	public string PlayDate;
	public string PlayTime;
	public string PlayField;
	public string BodyText;
	public string Position;
	public Texture2D PositionTex;
}
