/*
 * Drives the login and menu panels and the connect flow. Escape toggles the login panel while the
 * chat is not active; otherwise it hides the tracked panel or reopens the menu. UpdateInfo enables
 * the connect button only for valid input. TwitchConnect hands the fields to TwitchChat, checks
 * that it went active and then stores the values through Info. Status messages and new-viewer
 * popups go to widgets found by name through WidgetsEdit, so they appear only if those widgets are
 * placed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public GameObject loginPanel;

    public GameObject menuPanel;

    public GameObject dealogPanel;

    GameObject ActivePanel;

    public InputField Username;

    public InputField ChannelName;

    public InputField OAuth;

    public Toggle MyOAuth;

    public Button ConnectTwitch;

    public Text viewersAllText;

    public TwitchChat twitchChat;

    public Viewers viewers;

    public WidgetsEdit widgetsEdit;

    public Info info;

    public void StartGame()
    {
        loginPanel.SetActive(true);
        menuPanel.SetActive(false);
        ActivePanel = loginPanel;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!twitchChat.GetActive())
            {
                if (loginPanel.activeSelf)
                {
                    loginPanel.SetActive(false);
                }
                else
                {
                    loginPanel.SetActive(true);
                }
                ActivePanel = loginPanel;
            }
            else
            {
                // While connected, Escape closes the last recorded panel, or shows the menu if
                // that panel was already hidden, and the menu becomes the tracked panel either
                // way.
                if (ActivePanel.activeSelf)
                {
                    ActivePanel.SetActive(false);
                }
                else
                {
                    menuPanel.SetActive(true);
                }
                ActivePanel = menuPanel;
            }
        }
    }

    public void SetActivePanel(GameObject panel)
    {
        ActivePanel = panel;
    }

    public void UpdateInfo()
    {
        // Both names need at least four characters and must match ignoring case, e.g. "Streamer"
        // and "streamer" pass, while "abc" fails on length.
        if (Username.text.Length >= 4 && ChannelName.text.Length >= 4 && Username.text.ToLower() == ChannelName.text.ToLower())
        {
            // With the toggle off the names alone decide; with it on the token needs seven or more
            // characters with ':' at index 5, e.g. "oauth:x" passes.
            if (MyOAuth.isOn == false)
            {

                ConnectTwitch.interactable = true;
            }
            else if (MyOAuth.isOn == true && OAuth.text.Length >= 7 && OAuth.text[5] == ':')
            {

                ConnectTwitch.interactable = true;

            }
            else { ConnectTwitch.interactable = false; }
        }
        else
        {
            ConnectTwitch.interactable = false;
        }
    }

    public void TwitchConnect()
    {
        // TwitchStart compares against this exact literal and keeps its built-in token when it
        // sees it, and in that case the stored token is cleared.
        string oauth = "It is not my oauth";
        if (MyOAuth.isOn == false)
        {
            info.OAuth = "";

        }
        else
        {
            oauth = OAuth.text;
            info.OAuth = OAuth.text;
        }
        twitchChat.TwitchStart(Username.text, ChannelName.text, oauth);
        // TwitchStart opens the TCP connection before returning, so GetActive already shows
        // whether it succeeded, and on failure nothing is saved.
        if (!twitchChat.GetActive())
        {
            StartCoroutine(ShowDealog("Can't connect!", 2f));
            return;
        }
        loginPanel.SetActive(false);
        menuPanel.SetActive(true);

        info.Username = Username.text;
        info.ChannelName = ChannelName.text;

        info.Save();

        StartCoroutine(ShowDealog("Connected!", 2f));
    }

    public void TwitchExit()
    {
        menuPanel.SetActive(false);
        twitchChat.TwitchOff();
        loginPanel.SetActive(true);
        StartCoroutine(ShowDealog("Disconnected!", 1f));
    }

    public void ShowViewers()
    {
        Debug.Log(viewers.GetViewers());
        viewersAllText.text = viewers.GetViewers();
    }

    public void ShowNewViewer(string name)
    {
        Widget newviewers = widgetsEdit.FindWidget("New Viewers");
        if (newviewers != null)
        {
            newviewers.GetComponent<WGNewViewers>().Show(name);
        }
    }

    public IEnumerator ShowDealog(string text, float time)
    {
        Debug.Log(text);
        Widget DebugPanel = widgetsEdit.FindWidget("Debug Panel");
        if (DebugPanel != null)
        {
            // The message goes to the widget's third child, so the Debug Panel prefab must keep
            // its Text component at child index 2.
            DebugPanel.transform.GetChild(2).GetComponent<Text>().text = text;
            DebugPanel.gameObject.SetActive(true);
            yield return new WaitForSeconds(time);
            DebugPanel.gameObject.SetActive(false);
        } 
    }
}
