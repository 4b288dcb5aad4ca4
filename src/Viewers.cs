/*
 * Tracks chat viewers by name in a list, with a comment count for each, looked up by exact name
 * match. TwitchChat calls HasViewer before AddViewer, because AddViewer does not reject
 * duplicates. It calls AddComment only after the name is present, since AddComment expects a
 * match.
 */
using System.Collections.Generic;
using UnityEngine;

public class Viewers : MonoBehaviour
{
    private class Viewer
    {
        public string Name { get; set; }
        public int Comments { get; set; }
    }

    private List<Viewer> viewers = new List<Viewer> { };

    //добавление зрителей
    public void AddViewer(string name)
    {
        viewers.Add(new Viewer { Name = name });
        Debug.Log(viewers.Find(x => x.Name == name).Name + " - watch you!");
    }

    //добавление комментариев
    public void AddComment(string name)
    {
        viewers.Find(x => x.Name == name).Comments++;
    }

    //очистка списка зрителей для нового раздела голосования
    public void СlearViewers()
    {
        viewers = new List<Viewer> { };
    }

    //проверка на наличие зрителей в списке
    public bool HasViewer(string name)
    {
        if (viewers.Find(x => x.Name == name) != null)
        {
            return true;
        }
        return false;
    }

    public string GetViewers()
    {
        string ViewersName = "";

        for (int i = 0; i < viewers.Count; i++)
        {
            // Each entry starts with a newline, so the result begins with one, and an empty list
            // gives an empty string.
            ViewersName = ViewersName + '\n' + "Name: " + viewers[i].Name + "        Comments: " + viewers[i].Comments;
        }

        return ViewersName;
    }

}
