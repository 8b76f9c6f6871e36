// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems).
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// onClick gets the button's own object, so a button cloned from a prefab calls its own clone.
    /// </summary>
    public class Button : Component
    {
        public Action<GameObject> onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public bool overUI;

        public bool IsPointerOverGameObject() => overUI;
    }
}
