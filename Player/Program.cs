using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The program's start: registers the scene builders, takes the page address and loads scene 0 as
/// the engine starts a build, then plays the commands typed on standard input.
/// </summary>
public static class Program
{
    public const string DefaultPageUrl = "https://localhost/index.html?rgsurl=https%3A%2F%2Flocalhost%3A44305&currencycode=USD&lang=en";

    static bool registered;

    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : DefaultPageUrl);
        Commands commands = new Commands(Console.Out);
        string line;
        commands.Frames(Commands.FramesPerCommand);
        while (!commands.Quit && (line = Console.ReadLine()) != null)
        {
            commands.Run(line);
        }
    }

    public static void Boot(string pageUrl)
    {
        if (!registered)
        {
            registered = true;
            // The page links its JavaScript library into the build; here "__Internal" is the stand-in library.
            NativeLibrary.SetDllImportResolver(typeof(JSlibCaller).Assembly, (name, assembly, path) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libjslib.so")) : IntPtr.Zero);
            EngineHost.RegisterScene(0, "InitializationScene", InitScene.Build);
            EngineHost.RegisterScene(1, "GameScene", GameScene.Build);
            EngineHost.ResourcesPath = Path.Combine(ProjectRoot(), "src", "Resources");
        }
        Application.absoluteURL = pageUrl;
        EngineHost.Start(0);
    }

    /// <summary>
    /// The folder holding Poker.slnx, found walking up from the program's folder.
    /// </summary>
    static string ProjectRoot()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "Poker.slnx"))) return dir.FullName;
        }
        throw new DirectoryNotFoundException("Poker.slnx not found above " + AppContext.BaseDirectory);
    }
}
