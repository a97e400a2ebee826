// Stand-in for Unity's UI module, which can't be had here: the button, image and text members the
// game scripts use. onClick.Invoke is how the host clicks a button.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }
            public void Invoke()
            {
                foreach (Action call in listeners.ToArray()) call();
            }
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public Color color = Color.white;
    }
}
