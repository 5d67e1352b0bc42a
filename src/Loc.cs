/*
 * Static shortcuts that pass text, texture and language-change requests to the LanguageManager
 * singleton.
 */
using UnityEngine;

[System.Serializable]
public class Loc
{
    public static string Str(string id)
    {
        return LanguageManager.Instance.GetTextValue(id);
    }
	
    public static void SetLanguage(string id)
    {
        LanguageManager.Instance.ChangeLanguage(id);
    }
	
    public static Texture2D Tex(string id)
    {
        return (Texture2D)LanguageManager.Instance.GetTexture(id);
    }
}
