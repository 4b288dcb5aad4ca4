/*
 * Runs the bot against SceneTest's fake chat server and checks what it does with the connection:
 * the lines it sends at login and in answer to chat, the viewer count and list, the Debug Panel
 * widget's notices and the Escape key's panels. Each test builds a fresh scene with Load and
 * connects with LogIn. It then keeps frames running with RunUntil until the expected line or state
 * shows up or five seconds pass.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests : SceneTest
{
    const string Prefix = ":streamer!streamer@streamer.tmi.twitch.tv PRIVMSG #streamer :StinkyCheese ";

    /// <summary>
    /// Child 2 is the Text, after the edit form and the Title the scene gives the Debug Panel.
    /// </summary>
    Text DebugPanelText => scene.widgetsEdit.FindWidget("Debug Panel").transform.GetChild(2).GetComponent<Text>();

    [Fact]
    public void ConnectLogsInGreetsSavesAndShowsConnected()
    {
        Load();
        scene.widgetsEdit.AddWidget(1);
        LogIn("streamer");
        // With the OAuth field left empty, the login is these four lines in this order.
        Assert.True(RunUntil(() => fromBot.Count == 4));
        Assert.Equal(new[] { "PASS oauth:YOUR_OAUTH_TOKEN", "NICK streamer", "USER streamer 8 * :streamer", "JOIN #streamer" }, fromBot);
        Assert.True(scene.ui.menuPanel.activeSelf && !scene.ui.loginPanel.activeSelf);
        Assert.Equal("Connected!", DebugPanelText.text);
        Assert.True(RunUntil(() => fromBot.Contains(Prefix + "HappyFBot Activated! StinkyCheese")));
        // The notice's Text goes inactive after a while, which this waits for.
        Assert.True(RunUntil(() => !DebugPanelText.gameObject.activeInHierarchy));
        // A fresh scene rereads PlayerPrefs.txt from the same folder, so the saved name comes
        // back.
        Load();
        Assert.Equal("streamer", scene.ui.Username.text);
    }

    [Fact]
    public void ChatCountsViewersShowsNewOnesAndAnswersShowMeAndPing()
    {
        Load();
        scene.widgetsEdit.AddWidget(0);
        LogIn("streamer");
        toBot.WriteLine(":viewer!viewer@viewer.tmi.twitch.tv PRIVMSG #streamer :!ShowMe");
        Assert.True(RunUntil(() => scene.viewers.HasViewer("viewer")));
        toBot.WriteLine(":viewer!viewer@viewer.tmi.twitch.tv PRIVMSG #streamer :hello");
        Assert.True(RunUntil(() => fromBot.Contains(Prefix + "HappyFBot Activated! StinkyCheese")));
        var greeted = DateTime.Now;
        Assert.True(RunUntil(() => fromBot.Contains(Prefix + "@viewer, testing!")));
        Assert.True(DateTime.Now - greeted > TimeSpan.FromSeconds(1.9));
        scene.ui.ShowViewers();
        // Both chat lines count as comments, !ShowMe included.
        Assert.Equal("\nName: viewer        Comments: 2", scene.ui.viewersAllText.text);
        var spawnPoints = scene.widgetsEdit.FindWidget("New Viewers").transform.GetChild(1);
        // Exactly one spawn point has a new viewer under it, and that viewer's first child is the
        // Name text.
        var shown = Enumerable.Range(0, spawnPoints.childCount).Select(spawnPoints.GetChild).Where(p => p.childCount > 0).ToList();
        Assert.Equal("viewer", Assert.Single(shown).GetChild(0).GetChild(0).GetComponent<Text>().text);
        toBot.WriteLine("PING :tmi.twitch.tv");
        Assert.True(RunUntil(() => fromBot.Contains("PONG :tmi.twitch.tv")));
    }

    [Fact]
    public void ViewersListShowsEachViewerAndClears()
    {
        Load();
        scene.viewers.AddViewer("ann");
        scene.viewers.AddViewer("bob");
        scene.viewers.AddComment("bob");
        scene.ui.ShowViewers();
        Assert.Equal("\nName: ann        Comments: 0\nName: bob        Comments: 1", scene.ui.viewersAllText.text);
        scene.viewers.СlearViewers();
        scene.ui.ShowViewers();
        Assert.Equal("", scene.ui.viewersAllText.text);
    }

    [Fact]
    public void ExitClosesTheConnectionAndConnectJoinsAgain()
    {
        Load();
        scene.widgetsEdit.AddWidget(1);
        LogIn("streamer");
        scene.ui.TwitchExit();
        Assert.True(RunUntil(() => botLeft));
        Assert.True(scene.ui.loginPanel.activeSelf && !scene.ui.menuPanel.activeSelf);
        Assert.Equal("Disconnected!", DebugPanelText.text);
        LogIn("streamer");
        Assert.True(RunUntil(() => fromBot.Count(line => line == "JOIN #streamer") == 2));
    }

    [Fact]
    public void EscapeTogglesTheLoginPanelThenTheMenu()
    {
        Load();
        Escape();
        Assert.True(scene.ui.loginPanel.activeSelf);
        Escape();
        Assert.False(scene.ui.loginPanel.activeSelf);
        LogIn("streamer");
        Escape();
        Escape();
        Assert.False(scene.ui.menuPanel.activeSelf);
        Escape();
        Assert.True(scene.ui.menuPanel.activeSelf);
        Assert.False(scene.ui.loginPanel.activeSelf);
    }

    /// <summary>
    /// Player.Frame clears pressed keys at its end, so each press is seen by exactly one frame.
    /// </summary>
    static void Escape()
    {
        Input.Press(KeyCode.Escape);
        Player.Frame();
    }
}
