/*
 * Keeps the chat login fields. Awake loads any values stored in PlayerPrefs and copies them into
 * the UI input fields, and Save writes the current values back and flushes them to disk.
 */
using UnityEngine;
using UnityEngine.UI;

public class Info : MonoBehaviour
{

    public string Username;

    public string ChannelName;

    public string OAuth;

    public UI ui;

    public void Awake()
    {
        if (PlayerPrefs.HasKey("Username"))
        {
            Username = PlayerPrefs.GetString("Username");
        }
        if (PlayerPrefs.HasKey("ChannelName"))
        {
            ChannelName = PlayerPrefs.GetString("ChannelName");
        }
        if (PlayerPrefs.HasKey("OAuth"))
        {
            OAuth = PlayerPrefs.GetString("OAuth");
        }
        ui.Username.text = Username;
        ui.ChannelName.text = ChannelName;
        ui.OAuth.text = OAuth;
    }

    public void Save()
    {
        // These keys match the ones Awake reads, so the values come back on the next run.
        PlayerPrefs.SetString("Username", Username);
        PlayerPrefs.SetString("ChannelName", ChannelName);
        PlayerPrefs.SetString("OAuth", OAuth);
        PlayerPrefs.Save();
    }
}
