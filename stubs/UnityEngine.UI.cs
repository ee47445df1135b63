// Stand-in for Unity's UI (UnityEngine.UI), not Unity's code: only the members that the game's
// scripts call, plus the host side of Button.onClick with which a scene wires a button to its
// handler and a tap invokes it.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;

            public void AddListener(Action call) => calls += call;

            public void Invoke() => calls?.Invoke();
        }
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Image : MonoBehaviour
    {
        public float alpha = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
