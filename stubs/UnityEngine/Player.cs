// Stand-in for the Unity player: runs frames (Awake, Start, Update, coroutines) and hands on a user's drags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<(IEnumerator routine, DateTime resume)> routines = new List<(IEnumerator, DateTime)>();

        public static void Frame()
        {
            foreach (var script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Send("Awake");
            }
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (var script in Scripts().Where(s => s.started))
                script.Send("Update");
            foreach (var waiting in routines.Where(r => r.resume <= DateTime.Now).ToArray())
            {
                routines.Remove(waiting);
                Run(waiting.routine);
            }
            Input.down.Clear();
        }

        static MonoBehaviour[] Scripts() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        // Runs a coroutine up to its next yield; it resumes the next frame or after its WaitForSeconds.
        internal static void Run(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
                return;
            }
            routines.Add((routine, DateTime.Now.AddSeconds((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // A drag by the user's pointer to a point on the screen, handed to the object's drag handlers.
        public static void Drag(GameObject target, Vector2 position)
        {
            var pointer = new PointerEventData { position = position };
            target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(pointer);
            target.GetComponent<IDragHandler>()?.OnDrag(pointer);
            target.GetComponent<IEndDragHandler>()?.OnEndDrag(pointer);
        }

        // Unloads the scene: every object and coroutine is gone.
        public static void Clear()
        {
            foreach (var gameObject in GameObject.all.ToArray())
                gameObject.Destroy();
            routines.Clear();
        }
    }
}
