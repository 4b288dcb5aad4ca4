/*
 * Checks that a saved login fills the form at load and that Connect is enabled only for a valid
 * form.
 */
using UnityEngine;
using Xunit;

public class LoginTests : SceneTest
{
    [Fact]
    public void SavedLoginIsRestoredIntoTheFormAndEnablesConnect()
    {
        PlayerPrefs.SetString("Username", "streamer");
        PlayerPrefs.SetString("ChannelName", "Streamer");
        PlayerPrefs.SetString("OAuth", "");
        PlayerPrefs.Save();
        Load();
        Assert.Equal("streamer", scene.ui.Username.text);
        Assert.Equal("Streamer", scene.ui.ChannelName.text);
        Assert.True(scene.ui.ConnectTwitch.interactable);
    }

    /// <summary>
    /// In these cases a channel that matches the user apart from letter case passes, while 'bob'
    /// fails though it matches. With My OAuth on, only the token with text after 'oauth:' passes.
    /// </summary>
    [Theory]
    [InlineData("alice", "ALICE", false, "", true)]
    [InlineData("alice", "alice2", false, "", false)]
    [InlineData("bob", "bob", false, "", false)]
    [InlineData("alice", "alice", true, "oauth-token", false)]
    [InlineData("alice", "alice", true, "oauth:", false)]
    [InlineData("alice", "alice", true, "oauth:token", true)]
    public void ConnectIsEnabledOnlyForAValidForm(string user, string channel, bool myOAuth, string token, bool enabled)
    {
        // The toggle and token go first, so the check run by the last name change sees the whole
        // form.
        Load();
        scene.ui.MyOAuth.isOn = myOAuth;
        scene.ui.OAuth.text = token;
        scene.ui.Username.text = user;
        scene.ui.ChannelName.text = channel;
        Assert.Equal(enabled, scene.ui.ConnectTwitch.interactable);
    }
}
