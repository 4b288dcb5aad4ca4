// FiBOT's scene, built in code as the Unity scene wires it (the scene file is not in the project).
// Missing art is left out: panels and widgets are plain objects.
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public UI ui;
    public Info info;
    public TwitchChat chat;
    public Viewers viewers;
    public Version version;
    public WidgetsEdit widgetsEdit;
    public Slider slider;
    public GameObject dialog;

    public Scene()
    {
        // Destroys every object and coroutine of an earlier scene, so building a second Scene, as
        // the tests' Load does, leaves no old scripts running in frames.
        Player.Clear();
        Application.version = "1";

        // All five scripts share one object, and the references among them are set by hand below.
        var manager = new GameObject("Manager");
        ui = manager.AddComponent<UI>();
        info = manager.AddComponent<Info>();
        chat = manager.AddComponent<TwitchChat>();
        viewers = manager.AddComponent<Viewers>();
        version = manager.AddComponent<Version>();

        ui.loginPanel = Panel("Login Panel", false);
        ui.menuPanel = Panel("Menu Panel", false);
        ui.dealogPanel = dialog = Panel("Dialog Panel", true);
        // The tests expect a drag to move the dialog; this is the dialog's only script.
        dialog.AddComponent<UIDrag>();
        ui.Username = Add<InputField>("Username", ui.loginPanel);
        ui.ChannelName = Add<InputField>("Channel Name", ui.loginPanel);
        ui.OAuth = Add<InputField>("OAuth", ui.loginPanel);
        ui.MyOAuth = Add<Toggle>("My OAuth", ui.loginPanel);
        ui.ConnectTwitch = Add<Button>("Connect", ui.loginPanel);
        ui.ConnectTwitch.interactable = false;
        ui.viewersAllText = Add<Text>("Viewers", ui.menuPanel);
        // Each field change reruns the form check. The setters call it only when the value really
        // changes, so assigning the same text does nothing.
        ui.Username.onValueChanged = ui.ChannelName.onValueChanged = ui.OAuth.onValueChanged = _ => ui.UpdateInfo();
        ui.MyOAuth.onValueChanged = _ => ui.UpdateInfo();
        ui.twitchChat = chat;
        ui.viewers = viewers;
        ui.info = info;
        info.ui = ui;
        chat.ui = ui;
        chat.viewers = viewers;
        version.ui = ui;
        version.CheckVersion = Panel("Newest Version", false);
        version.DownloadNewVersion = Panel("Download New Version", false);
        version.DownloadNewVersionOld = Panel("Download New Version (old)", false);

        // The only tagged object in the scene, so a tag search for EditWidgets finds it while it
        // is active.
        var edit = new GameObject("Widgets Edit") { tag = "EditWidgets" };
        ui.widgetsEdit = widgetsEdit = edit.AddComponent<WidgetsEdit>();
        widgetsEdit.WidgetPanels = new GameObject("Widget Panels");
        widgetsEdit.ScrolScale = Panel("Scrol Scale", false);
        slider = Add<Slider>("Slider", widgetsEdit.ScrolScale);
        slider.value = 1;

        // Prefabs stays inactive, so scripts on the prefabs get no Awake, Start or Update; only
        // their clones run.
        var prefabs = Panel("Prefabs", false);
        var newViewers = Widget("New Viewers", true, prefabs);
        // Spawn Points becomes child 1 of the widget, after its edit form at child 0. The points
        // sit at y 0, 40 and 80.
        var spawnPoints = new GameObject("Spawn Points", newViewers.transform);
        for (int i = 0; i < 3; i++)
            new GameObject("Spawn Point", spawnPoints.transform).transform.position = new Vector2(0, 40 * i);
        var newViewer = new GameObject("New Viewer", prefabs.transform);
        Add<Text>("Name", newViewer);
        newViewers.AddComponent<WGNewViewers>().newViewer = newViewer;
        // The Debug Panel's children end up as edit form 0, Title 1 and Text 2; the chat tests
        // read child 2.
        var debugPanel = Widget("Debug Panel", false, prefabs);
        new GameObject("Title", debugPanel.transform);
        Add<Text>("Text", debugPanel);
        // The tests add New Viewers with AddWidget(0) and the Debug Panel with AddWidget(1),
        // matching this array's order.
        widgetsEdit.WidgetsPrefabs = new[] { newViewers, debugPanel };
    }

    static GameObject Panel(string name, bool active)
    {
        var panel = new GameObject(name);
        panel.SetActive(active);
        return panel;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new() => new GameObject(name, parent.transform).AddComponent<T>();

    // A widget prefab: child 0 is its edit form (scale and delete buttons), shown in edit mode.
    static GameObject Widget(string name, bool standartActive, GameObject holder)
    {
        var gameObject = new GameObject(name, holder.transform);
        var widget = gameObject.AddComponent<Widget>();
        widget.Name = name;
        widget.StandartActive = standartActive;
        widget.EditForm = new GameObject("Edit Form", gameObject.transform);
        // Hidden until edit mode; the example's scale and delete commands check it.
        widget.EditForm.SetActive(false);
        return gameObject;
    }
}
