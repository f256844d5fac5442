/*
 * Launch tests that follow a PlayerSession from the loading screen to the Play button. They check
 * the server calls and page messages sent on the way, the panel shown when the server cannot be
 * reached, the locale kept for an unknown language, and that the table appears only after Play.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class LaunchTests
{
    [Fact]
    public void LaunchLoadsWithThePageTokenAsksTheBalanceAndTellsThePageUpToThePlayButton()
    {
        PlayerSession s = new PlayerSession();
        Assert.True(s.Until(() => s.Active("PlayButton") && s.Active("TutorialButton")), s.Output);

        // Reaching the Play button takes exactly two calls, in this order.
        Assert.Equal(new[] { "LoadGame", "GetBalance" }, s.ServerSession.Calls);
        Assert.Equal(new[] { "[page] OnAppFrameReady(NineSquarePoker, en)", "[page] GameDataLoaded(NineSquarePoker, en)" }, s.Page);
        Assert.False(s.Active("NotificationPanel"));
    }

    [Fact]
    public void AServerThatDoesNotAnswerShowsTheTemporaryProblemAndAnUnknownLanguageKeepsTheLocale()
    {
        // Binding to port 0 lets the system pick a free port, which is released at once, so
        // nothing is listening at the address handed to the session.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int deadPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        PlayerSession s = new PlayerSession("rgsurl=" + Uri.EscapeDataString("https://localhost:" + deadPort));
        s.Run("wait 5");
        Assert.True(s.Active("NotificationPanel"), s.Output);
        Assert.Equal("Game is not available\nPLEASE RELOAD THE GAME", s.Text("NotificationPanel/Message"));
        // The panel has no button, so the unreachable-server message cannot be dismissed, and Play
        // never appears.
        Assert.False(s.Active("NotificationButton"));
        Assert.False(s.Active("PlayButton"));

        Locale before = LocalizationSettings.SelectedLocale;
        s = new PlayerSession("lang=zz");
        Assert.True(s.Until(() => s.Active("PlayButton")), s.Output);
        // An unknown language code leaves the locale that was already selected.
        Assert.Same(before, LocalizationSettings.SelectedLocale);
    }

    [Fact]
    public void LoadingScreenHoldsTheGameSceneUntilPlayThenTheTableReplacesIt()
    {
        PlayerSession s = new PlayerSession();
        Assert.True(s.Until(() => s.Active("PlayButton")), s.Output);
        s.Run("wait 3");
        // The bar is full after the wait, yet the table stays inactive until Play is clicked.
        Assert.Equal(1f, s.Find("LoadingBar").GetComponent<Slider>().value);
        Assert.False(s.Active("Table"));

        s.Play();
        Assert.False(s.Active("LoadingScreen"));
        Assert.True(s.Active("Table"));
    }
}
