/*
 * Plain data record for a fixture: its date, its matches, ID, title and body.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Fixture {
	public DateTime DateObj;
	public string DateStr;
	public UnityScript.Lang.Array MatchList;
	public string ID;
	public string Title;
	public string Body;
}
