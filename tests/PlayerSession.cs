using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Rgs;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The tests that boot the one static engine; they run alone, one at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// The Player booted on a page address with a launch token of its own, against the server stand-in
/// run in this process, and driven by the typed commands a person uses. Output keeps everything
/// printed since the boot: Debug lines, command output and the page's "[page] Name(args)" lines.
/// </summary>
public class PlayerSession
{
    delegate void PageListener(string line);

    [DllImport("jslib")]
    static extern void SetPageListener(PageListener listener);

    static readonly PageListener pageListener = line => Console.Out.WriteLine(line);
    static readonly Dictionary<string, WebApplication> servers = new Dictionary<string, WebApplication>();

    readonly StringWriter output = new StringWriter();
    public readonly string Token = "test-" + Guid.NewGuid().ToString("N");
    public readonly RgsServer Server;
    public readonly Commands Commands;

    /// <summary>
    /// query: launch parameters put first, so they win over token, rgsurl, currencycode=USD and lang=en.
    /// settings: the server's command-line settings (RgsSettings); one server per distinct list.
    /// </summary>
    public PlayerSession(string query = "", params string[] settings)
    {
        string key = string.Join(" ", settings);
        if (!servers.TryGetValue(key, out WebApplication app))
        {
            app = servers[key] = RgsHost.Start(new[] { "--port", "0" }.Concat(settings).ToArray());
        }
        Server = app.Services.GetRequiredService<RgsServer>();
        Console.SetOut(output);
        SetPageListener(pageListener);
        Commands = new Commands(Console.Out);
        // A page load: the number format that the last one cached goes.
        typeof(NumberLocalizationHelper).GetProperty("LocalFormat", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A key given twice joins its values: the defaults go in only for keys the query lacks.
        string[] keys = HttpUtility.ParseQueryString(query).AllKeys;
        string defaults = string.Concat(new[] { "token=" + Token, "rgsurl=" + Uri.EscapeDataString(RgsHost.Url(app)), "currencycode=USD", "lang=en" }
            .Where(d => !keys.Contains(d.Split('=')[0], StringComparer.OrdinalIgnoreCase)).Select(d => "&" + d));
        Program.Boot("https://localhost/index.html?" + (query + defaults).TrimStart('&'));
        FreshPage();
        Commands.Frames(Commands.FramesPerCommand);
    }

    /// <summary>
    /// After the last page's scenes are gone, a page load starts the scripts afresh: no last round, no stake chosen yet, 4 cards in hand.
    /// </summary>
    static void FreshPage()
    {
        BetManager.LastRoundBetData = null;
        foreach (string field in new[] { "_curStake", "lastGameStake" }) typeof(StakesScreen).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1m);
        typeof(CardsCountController).GetProperty(nameof(CardsCountController.CardsCount)).SetValue(null, 4);
    }

    public string Output => output.ToString();

    public string[] Page => Output.Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.StartsWith("[page] ")).ToArray();

    /// <summary>
    /// What the server keeps for this token (null if it never called): Calls lists the endpoints in order.
    /// </summary>
    public RgsSession ServerSession => Server.Find(Token);

    public void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>
    /// Runs frames until the condition holds or that much game time has passed; false then.
    /// </summary>
    public bool Until(Func<bool> condition, float seconds = 20)
    {
        for (int frames = (int)(seconds / EngineHost.FrameTime); !condition(); frames--)
        {
            if (frames <= 0) return false;
            EngineHost.Frame();
        }
        return true;
    }

    /// <summary>
    /// Waits for the loading screen's Play button, clicks it and waits until the game scene has replaced scene 0.
    /// </summary>
    public PlayerSession Play()
    {
        Assert.True(Until(() => Active("PlayButton")), "no Play button:\n" + Output);
        Run("click PlayButton");
        Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 1 && !SceneManager.GetSceneByBuildIndex(0).isLoaded), "no game scene:\n" + Output);
        return this;
    }

    public GameObject Find(string nameOrPath) => Commands.Find(nameOrPath);

    public bool Active(string nameOrPath)
    {
        try { return Find(nameOrPath).activeInHierarchy; }
        catch (ArgumentException) { return false; }
    }

    /// <summary>
    /// The text shown on the object or its first child that has one.
    /// </summary>
    public string Text(string nameOrPath) => Find(nameOrPath).GetComponentInChildren<TMP_Text>(true).text;

    /// <summary>
    /// The lines that the show command prints now (active texts, buttons, toggles, sliders).
    /// </summary>
    public string Show()
    {
        int start = output.GetStringBuilder().Length;
        Commands.Show();
        return Output.Substring(start);
    }
}
