/*
 * Checks that widget moves, scaling and deletion made in edit mode are saved and come back after a
 * reload, and that the dialog follows a drag.
 */
using UnityEngine;
using Xunit;

public class WidgetTests : SceneTest
{
    [Fact]
    public void EditedWidgetsAreSavedComeBackAndCanBeDeleted()
    {
        Load();
        scene.widgetsEdit.AddWidget(0);
        scene.widgetsEdit.AddWidget(1);
        // One frame so the new widgets' scripts run Awake and Start before edit mode begins.
        Player.Frame();
        scene.widgetsEdit.Edit();
        var newViewers = scene.widgetsEdit.FindWidget("New Viewers");
        Player.Drag(newViewers.gameObject, new Vector2(100, 200));
        newViewers.EditScale();
        scene.slider.value = 2;
        scene.widgetsEdit.SetScale(scene.slider);
        scene.widgetsEdit.StopEdit();
        // Out of edit mode, a drag leaves the widget where it was.
        Player.Drag(newViewers.gameObject, new Vector2(5, 5));
        Assert.Equal(new Vector2(100, 200), (Vector2)newViewers.transform.position);

        // Load builds a new scene, which reads the saved prefs.
        Load();
        newViewers = scene.widgetsEdit.FindWidget("New Viewers");
        Assert.Equal(new Vector2(100, 200), (Vector2)newViewers.transform.position);
        Assert.Equal(new Vector2(2, 2), (Vector2)newViewers.transform.localScale);
        Assert.False(scene.widgetsEdit.FindWidget("Debug Panel").gameObject.activeSelf);
        scene.widgetsEdit.Edit();
        newViewers.DeleteMe();
        scene.widgetsEdit.StopEdit();

        Load();
        Assert.Null(scene.widgetsEdit.FindWidget("New Viewers"));
        Assert.NotNull(scene.widgetsEdit.FindWidget("Debug Panel"));
    }

    [Fact]
    public void DialogPanelFollowsADrag()
    {
        Load();
        Player.Drag(scene.dialog, new Vector2(50, 60));
        Assert.Equal(new Vector2(50, 60), (Vector2)scene.dialog.transform.position);
    }
}
