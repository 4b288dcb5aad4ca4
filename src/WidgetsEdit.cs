/*
 * Owns the list of placed widgets and the array of widget prefabs. Start instantiates each prefab
 * whose saved flag is 1. Edit and StopEdit switch edit mode on every placed widget. Save records a
 * 1 or 0 flag per prefab name so that the same set comes back on the next run. Lookups by name
 * match the first widget whose Name contains the given text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WidgetsEdit : MonoBehaviour
{
    private List<Widget> widgets = new List<Widget>();

    public bool Active;

    public GameObject[] WidgetsPrefabs;

    public GameObject WidgetPanels;

    private Widget EditWidget;

    public GameObject ScrolScale;

    public string[] AllWidgetsNames;

    // Start is called before the first frame update
    void Start()
    {
        AllWidgetsNames = new string[WidgetsPrefabs.Length];
        for (int i = 0; i < WidgetsPrefabs.Length; i++)
        {
            AllWidgetsNames[i] = WidgetsPrefabs[i].GetComponent<Widget>().Name;
            // Keys have the form "Widget <name>: ", the same form Save writes.
            if (PlayerPrefs.HasKey("Widget " + AllWidgetsNames[i] + ": ") && PlayerPrefs.GetInt("Widget " + AllWidgetsNames[i] + ": ") == 1)
            {
                Widget widget = Instantiate(WidgetsPrefabs[i], WidgetPanels.transform).GetComponent<Widget>();
                // Calling StopEditMe right after spawning applies the widget's StandartActive
                // visibility and hides its edit form.
                widget.StopEditMe();
                widgets.Add(widget);
            }
        }

        


    }



    public void AddWidget(int ID)
    {
        Widget widget = Instantiate(WidgetsPrefabs[ID], WidgetPanels.transform).GetComponent<Widget>();
        widgets.Add(widget);
    }

    public void DelWidget(string name)
    {
        // Matching uses Contains, so the first widget whose name contains the text is the one
        // removed and destroyed.
        Widget wid = widgets.Find(x => x.Name.Contains(name)) ;
        widgets.Remove(widgets.Find(x => x.Name.Contains(name)));
        Destroy(wid.gameObject);

    }

    public void Edit()
    {
        for (int i = 0; i < widgets.Count; i++)
        {
            widgets[i].EditMe();
        }
    }

    public void StopEdit()
    {
        for(int i = 0; i < widgets.Count; i++)
        {
            widgets[i].StopEditMe();
            widgets[i].SavePos();
        }
        Save();
    }


    public void Save()
    {
        for (int i = 0; i < AllWidgetsNames.Length; i++) 
        {
            Widget wid = widgets.Find(x => x.Name.Contains(AllWidgetsNames[i]));
            if (wid != null)
            {
                PlayerPrefs.SetInt("Widget " + wid.Name + ": ", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Widget " + AllWidgetsNames[i] + ": ", 0);
            }
            PlayerPrefs.Save();
        }
    }


    public Widget FindWidget(string name)
    {
        return widgets.Find(x => x.Name.Contains(name));
    }

    public void EditScale(Widget widget_)
    {
        EditWidget = widget_;
        ScrolScale.SetActive(true);
    }

    public void SetScale(Slider slider)
    {
        // Both axes take the slider value, which keeps the scale uniform; EditScale must have set
        // EditWidget first.
        EditWidget.transform.localScale = new Vector2(slider.value, slider.value);
    }
}
