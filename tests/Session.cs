using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-ins keep static state (time, input, the GUI record, SpriteX's cache).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app as player/ does, on a new device folder, and plays its commands.</summary>
public static class Session
{
    public static readonly string Server = new Uri(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server/"))).AbsoluteUri;
    public static readonly string Missing = Server + "missing/";

    public static void Start(string cachedData, string serverURL)
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (cachedData != null) File.WriteAllText(CachePath, cachedData);
        Database.ServerURL = serverURL;
        Player.Build();
    }

    public static string Data { get { return File.ReadAllText(new Uri(Server + "data.xml").LocalPath); } }
    public static string CachePath { get { return Path.Combine(Application.persistentDataPath, "data.xml"); } }

    /// <summary>What the commands print: the shown controls, sounds, opened URLs and the log's warnings and errors.</summary>
    public static string Play(string commands)
    {
        TextWriter console = Console.Out, errors = Console.Error;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try { Player.Run(new StringReader(commands)); }
        finally { Console.SetOut(console); Console.SetError(errors); }
        return output.ToString();
    }
}
