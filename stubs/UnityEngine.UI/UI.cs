// Stands in for uGUI (UnityEngine.UI) and TextMesh Pro: plain holders of what the screen would show; a button's onClick holds the scene's bindings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    // The scene's bindings are kept as target and method name, so that a copied button calls the copied target.
    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }

        List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized]
        List<Action> listeners;

        public void AddListener(Action call)
        {
            (listeners = listeners ?? new List<Action>()).Add(call);
        }

        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument });
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistent.ToArray())
                if (call.target)
                {
                    Component c = call.target as Component;
                    if (call.argument == null)
                        Messages.Send(c, call.method);
                    else
                        Messages.Send(c, call.method, call.argument);
                }
            if (listeners != null)
                foreach (Action a in listeners.ToArray())
                    a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// Empty here, so nothing is rebuilt; uGUI's SetAllDirty marks layout, vertices and
        /// material for rebuild.
        /// </summary>
        public void SetAllDirty()
        {
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field with no range, so any number is kept as set; uGUI's Slider clamps its
        /// value to minValue and maxValue.
        /// </summary>
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36f;
    }
}
