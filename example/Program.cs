// The start: does the Unity player's part for FiBOT's scene. It builds the scene, runs about 30 frames
// a second and turns each typed line into the click, typing, key or drag a user gives, then prints the screen.
// Settings: --irc-host HOST --irc-port PORT --site URL (the download site, ending in '/').
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

var scene = new Scene();
// Arguments are read in pairs, flag then value: an unknown flag is passed over, and a last flag
// with no value after it is ignored. A port that is not a number makes int.Parse throw before the
// scene runs.
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--irc-host") scene.chat.ircHost = args[i + 1];
    if (args[i] == "--irc-port") scene.chat.ircPort = int.Parse(args[i + 1]);
    if (args[i] == "--site") scene.version.DownloadSite = args[i + 1];
}

var lines = new BlockingCollection<string>();
// Console.ReadLine blocks, so typed lines are read on their own thread and queued, and the frame
// loop never waits for input. As a background thread, it does not keep the process alive once the
// loop ends.
new Thread(() =>
{
    for (string typed; (typed = Console.ReadLine()) != null;) lines.Add(typed);
    lines.CompleteAdding();
}) { IsBackground = true }.Start();

var waitUntil = DateTime.MinValue;
var shown = true;
// Ends only when input is closed and drained and the screen for the last command has been printed,
// so a closing wait still runs out before exit.
while (!lines.IsCompleted || !shown)
{
    Player.Frame();
    Thread.Sleep(33);
    // While a wait runs, frames keep going, but no line is taken and nothing is printed.
    if (DateTime.Now < waitUntil) continue;
    if (!shown) Show(scene); // the screen after the frame that took the user's action, or after a wait
    shown = true;
    if (!lines.TryTake(out var line)) continue;
    Console.WriteLine("> " + line);
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Everything after the first space, with inner spaces kept: 'user ann lee' gives 'ann lee',
    // which the name commands take whole.
    var rest = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1) : "";
    // A widget named after the command word, before the given count of numbers; its scale and delete buttons show in edit mode.
    Widget Find(int numbers) => words.Length > numbers + 1 ? scene.widgetsEdit.FindWidget(string.Join(" ", words[1..^numbers])) : null;
    // A name that matches no widget gives false here, so the guarded cases below fall through to
    // the help text.
    bool Editing(Widget widget) => widget != null && widget.EditForm.activeSelf;
    switch (words.FirstOrDefault())
    {
        case "start": scene.ui.StartGame(); break;
        case "user": scene.ui.Username.text = rest; break;
        case "channel": scene.ui.ChannelName.text = rest; break;
        case "oauth": scene.ui.OAuth.text = rest; break;
        case "myoauth": scene.ui.MyOAuth.isOn = !scene.ui.MyOAuth.isOn; break;
        case "connect": if (scene.ui.ConnectTwitch.interactable) scene.ui.TwitchConnect(); break;
        case "exit": scene.ui.TwitchExit(); break;
        case "viewers": scene.ui.ShowViewers(); break;
        case "clear": scene.viewers.СlearViewers(); break;
        case "esc": Input.Press(KeyCode.Escape); break;
        case "add": scene.widgetsEdit.AddWidget(int.Parse(rest)); break;
        case "edit": scene.widgetsEdit.Edit(); break;
        case "stopedit": scene.widgetsEdit.StopEdit(); break;
        case "download": scene.version.DownloadNewApplicationVersion(); break;
        case "wait": waitUntil = DateTime.Now.AddSeconds(double.Parse(rest)); break;
        // Does nothing itself but still reaches the end of the loop body, so the screen is printed
        // after the next frame.
        case "show": break;
        // Needs a target and two numbers: 'drag New Viewers 100 200' takes the widget named by the
        // words between command and numbers and moves it to (100, 200). An unknown name is
        // ignored.
        case "drag" when words.Length > 3:
            var target = words[1] == "dialog" ? scene.dialog : Find(2)?.gameObject;
            if (target != null) Player.Drag(target, new Vector2(float.Parse(words[^2]), float.Parse(words[^1])));
            break;
        // The guard lets only a widget in edit mode through; otherwise 'scale' falls to the help
        // text. For 'scale New Viewers 2' the name is 'New Viewers' and 2 goes into the slider, in
        // a user's order: the widget's scale button, the slider, then SetScale.
        case "scale" when Editing(Find(1)):
            Find(1).EditScale();
            scene.slider.value = float.Parse(words[^1]);
            scene.widgetsEdit.SetScale(scene.slider);
            break;
        case "delete" when Editing(Find(0)): Find(0).DeleteMe(); break;
        default:
            // Reached for an unknown command or a failed guard. The continue skips the print flag,
            // so no screen follows the help.
            Console.WriteLine("start | user NAME | channel NAME | oauth TOKEN | myoauth | connect | exit | viewers | clear | esc | add N | edit | stopedit"
                + " | drag dialog|WIDGET X Y | scale WIDGET V | delete WIDGET | download | wait SECONDS | show");
            continue;
    }
    // The screen is printed after the next frame, so it shows what that frame made of the action.
    shown = false;
}

static void Show(Scene scene)
{
    string On(GameObject panel) => panel.activeSelf ? "open" : "closed";
    var ui = scene.ui;
    Console.WriteLine($"  login {On(ui.loginPanel)}, menu {On(ui.menuPanel)}, dialog at {(Vector2)scene.dialog.transform.position}, scale slider {On(scene.widgetsEdit.ScrolScale)}");
    Console.WriteLine($"  version: newest {On(scene.version.CheckVersion)}, download {On(scene.version.DownloadNewVersion)}, download old {On(scene.version.DownloadNewVersionOld)}");
    Console.WriteLine($"  user '{ui.Username.text}', channel '{ui.ChannelName.text}', oauth '{ui.OAuth.text}', my OAuth {(ui.MyOAuth.isOn ? "on" : "off")}, Connect {(ui.ConnectTwitch.interactable ? "enabled" : "disabled")}");
    // Each newline gets an indent, so each viewer line prints indented under 'viewers:'.
    if (ui.viewersAllText.text != "") Console.WriteLine("  viewers:" + ui.viewersAllText.text.Replace("\n", "\n    "));
    var panels = scene.widgetsEdit.WidgetPanels.transform;
    for (int i = 0; i < panels.childCount; i++)
    {
        var widget = panels.GetChild(i).GetComponent<Widget>();
        var texts = Texts(widget.transform).Select(t => t.text).Where(t => t != "");
        Console.WriteLine($"  widget {widget.Name}: {(widget.gameObject.activeSelf ? "shown" : "hidden")}{(widget.EditForm.activeSelf ? ", editing" : "")},"
            + $" at {(Vector2)widget.transform.position}, scale {(Vector2)widget.transform.localScale} {string.Join(", ", texts)}");
    }
}

// Depth-first: an object's own Text comes before its children's, and the children follow in child
// order.
static IEnumerable<Text> Texts(Transform transform)
{
    var text = transform.GetComponent<Text>();
    if (text != null) yield return text;
    for (int i = 0; i < transform.childCount; i++)
        foreach (var child in Texts(transform.GetChild(i))) yield return child;
}
