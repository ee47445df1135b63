// Stand-in for NGUI's tweens and EventDelegate, not NGUI's code: written from how the game's
// scripts use them. An enabled tween plays forward from its first frame; at its end it disables
// itself and runs each onFinished delegate.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    // Calls the target's method by name, private too.
    public void Execute() => Engine.Call(target, methodName, null);
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float tweenFactor { get; private set; }
    bool forward = true;

    public void PlayForward()
    {
        forward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        forward = false;
        enabled = true;
    }

    protected void Update()
    {
        tweenFactor = System.Math.Clamp(tweenFactor + (forward ? 1 : -1) * Time.deltaTime / duration, 0f, 1f);
        OnUpdate(tweenFactor);
        if (tweenFactor == (forward ? 1f : 0f))
        {
            enabled = false;
            foreach (var d in onFinished.ToList()) d.Execute();
        }
    }

    protected virtual void OnUpdate(float factor) { }
}

public class TweenPosition : UITweener { }

public class TweenRotation : UITweener { }

// Moves its object's AudioSource volume from `from` to `to`.
public class TweenVolume : UITweener
{
    public float from, to;

    protected override void OnUpdate(float factor) => GetComponent<AudioSource>().volume = from + (to - from) * factor;
}
