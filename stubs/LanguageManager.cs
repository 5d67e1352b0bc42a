// Stand-in for Smart Localization's LanguageManager: one .resx-style file a language,
// Folder/Language.CODE.resx, each <data name="key"><value>..</value></data>. A texture's value is
// the path of its PNG, relative to Folder.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class LanguageManager
{
    public static string Folder = "Localization";
    static LanguageManager instance;
    Dictionary<string, string> values = new Dictionary<string, string>();

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null) { instance = new LanguageManager(); instance.ChangeLanguage("en"); }
            return instance;
        }
    }

    public void ChangeLanguage(string code)
    {
        values.Clear();
        string path = Path.Combine(Folder, "Language." + code + ".resx");
        if (!File.Exists(path)) { Debug.LogWarning("No language file " + path); return; }
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        foreach (XmlElement data in doc.GetElementsByTagName("data"))
            values[data.GetAttribute("name")] = data["value"] == null ? string.Empty : data["value"].InnerText;
    }

    public string GetTextValue(string key)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : null;
    }

    public Object GetTexture(string key)
    {
        string path = GetTextValue(key);
        if (path == null) return null;
        Texture2D tex = new Texture2D(8, 8);
        tex.name = key;
        tex.LoadImage(File.ReadAllBytes(Path.Combine(Folder, path)));
        return tex;
    }
}
