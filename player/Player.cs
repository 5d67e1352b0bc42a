// The host's part, as Unity does it on the phone: loads main's scene (blank placeholder art) and
// runs frames through the engine stand-in's player loop, on commands read one a line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
    const string Usage = "commands: show | tap TEXT | pull N | key escape | wait S | sprite FILE [N] | quit";

    public static void Main()
    {
        Build();
        Run(Console.In);
    }

    /// <summary>The scene as Unity loads it: a GameObject with an AudioSource and main, its assets set.</summary>
    public static main Build()
    {
        PlayerLoop.Reset();
        GameObject go = new GameObject("main");
        go.AddComponent<AudioSource>();
        main app = go.AddComponent<main>();
        foreach (FieldInfo field in typeof(main).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(Texture2D)) field.SetValue(app, Blank(field.Name, 64));
            if (field.FieldType == typeof(AudioClip)) field.SetValue(app, new AudioClip { name = field.Name });
        }
        app.FooterIcons = new Texture2D[5];
        for (int i = 0; i < app.FooterIcons.Length; i++) app.FooterIcons[i] = Blank("FooterIcons" + i, 64);
        app.guiSkin = new GUISkin();
        return app;
    }

    /// <summary>Runs the commands until quit, the end of the input, or Application.Quit.</summary>
    public static void Run(TextReader input)
    {
        Settle();
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new char[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1] : string.Empty;
            if (words[0] == "quit") return;
            else if (words[0] == "show") Show();
            else if (words[0] == "tap") { Input.Tap(arg.Replace("\\n", "\n")); Settle(); }
            else if (words[0] == "pull") Pull(int.Parse(arg));
            else if (words[0] == "key" && arg == "escape") { Input.keysDown.Add(KeyCode.Escape); Settle(); }
            else if (words[0] == "wait") PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
            else if (words[0] == "sprite") AddSprite(arg.Split(' '));
            else if (words[0] != string.Empty) Console.WriteLine(Usage);
        }
    }

    /// <summary>The action's frame, then frames until a page switch has ended (its tween and wait).</summary>
    static void Settle()
    {
        PlayerLoop.Frame();
        PlayerLoop.Run(0.6f);
    }

    static void Show()
    {
        foreach (GUI.Control c in GUI.drawn)
            Console.WriteLine(c.kind + " " + c.text.Replace("\n", "\\n") + " " + c.rect);
        foreach (Component c in PlayerLoop.components)
        {
            Sprite sprite = c is SpriteRenderer ? ((SpriteRenderer)c).sprite : null;
            if (sprite != null) Console.WriteLine("Sprite " + sprite.texture.name + " " + sprite.rect);
        }
    }

    /// <summary>Presses, drags the pointer down over a few frames, and releases there.</summary>
    static void Pull(int pixels)
    {
        Vector3 start = Input.mousePosition;
        Input.buttonDown = true;
        PlayerLoop.Frame();
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition.y = start.y - pixels * i / 5;
            PlayerLoop.Frame();
        }
        Input.buttonUp = true;
        PlayerLoop.Frame();
        Input.mousePosition = start;
    }

    static void AddSprite(string[] args)
    {
        string name = Path.GetFileNameWithoutExtension(args[0]);
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        SpriteX spt = go.AddComponent<SpriteX>();
        spt.AnimationFile = new TextAsset(File.ReadAllBytes(args[0])) { name = name };
        spt.SpriteSheet = new Texture2D[args.Length > 1 ? int.Parse(args[1]) : 1];
        for (int i = 0; i < spt.SpriteSheet.Length; i++) spt.SpriteSheet[i] = Blank(name + i, 512);
        PlayerLoop.Frame();
    }

    static Texture2D Blank(string name, int size)
    {
        return new Texture2D(size, size) { name = name };
    }
}
