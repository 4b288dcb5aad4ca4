/*
 * A movable, scalable overlay element that restores its saved position and scale from PlayerPrefs
 * keys built from its Name, and that can be dragged only while in edit mode. WidgetsEdit switches
 * edit mode for all widgets and calls SavePos when editing ends; scale changes and deletion are
 * routed back to WidgetsEdit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Widget : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string Name;

    public bool StandartActive;

    private bool IsEdit = false;

    public GameObject EditForm;

    private Vector2 Pos;

    private Vector2 Scale;

    private WidgetsEdit widgetsEdit;

    public void Start()
    {
        widgetsEdit = GameObject.FindGameObjectWithTag("EditWidgets").GetComponent<WidgetsEdit>();
        // All four keys must exist; otherwise the scene position is kept and Scale stays a zero
        // vector until SavePos reads it.
        if (PlayerPrefs.HasKey(Name + " PosX") && PlayerPrefs.HasKey(Name + " PosY") && PlayerPrefs.HasKey(Name + " ScaleX") && PlayerPrefs.HasKey(Name + " ScaleY"))
        {
            Pos = new Vector2(PlayerPrefs.GetFloat(Name + " PosX"), PlayerPrefs.GetFloat(Name + " PosY"));
            transform.position = Pos;
            Scale = new Vector2(PlayerPrefs.GetFloat(Name + " ScaleX"), PlayerPrefs.GetFloat(Name + " ScaleY"));
            transform.localScale = Scale;
        }
        else
        {
            Pos = transform.position;
        }
    }

    public void EditMe()
    {
        if (StandartActive == false)
        {
            gameObject.SetActive(true);
        }
        EditForm.SetActive(true);
        IsEdit = true;
    }

    public void StopEditMe()
    {
        // Leaving edit mode returns the object to its configured visibility, so widgets with
        // StandartActive false hide again.
        gameObject.SetActive(StandartActive);
        EditForm.SetActive(false);
        IsEdit = false;
    }


    public void SavePos()
    {
        Pos = transform.position;
        Scale = transform.localScale;
        PlayerPrefs.SetFloat(Name + " PosX", Pos.x);
        PlayerPrefs.SetFloat(Name + " PosY", Pos.y);
        PlayerPrefs.SetFloat(Name + " ScaleX", Scale.x);
        PlayerPrefs.SetFloat(Name + " ScaleY", Scale.y);
        PlayerPrefs.Save();
    }

    public void EditScale()
    {
        widgetsEdit.EditScale(this);
    }


    public void DeleteMe()
    {
        widgetsEdit.DelWidget(Name);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsEdit)
        {
            // Position is set straight to the pointer's screen position, so the widget's pivot
            // follows the cursor.
            transform.position = eventData.position;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }
}
