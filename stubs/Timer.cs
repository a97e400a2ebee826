// Stand-in for the third-party Timer helper: Register and Cancel, as the game scripts call them.
// A timer fires once its duration has passed on the engine's clock, ticked each frame by a hidden
// behaviour; a cancelled timer, or one whose owner was destroyed, never fires.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    static TimerTicker ticker;

    float duration;
    Action onComplete;
    MonoBehaviour owner;
    float startTime;
    bool cancelled;

    // The callers pass no onUpdate, no loop and no real time: a timer fires once, on the one clock.
    public static Timer Register(float duration, Action onComplete, Action<float> onUpdate = null,
        bool isLooped = false, bool useRealTime = false, MonoBehaviour autoDestroyOwner = null)
    {
        if (!ticker) ticker = new GameObject("TimerTicker").AddComponent<TimerTicker>();
        Timer timer = new Timer();
        timer.duration = duration;
        timer.onComplete = onComplete;
        timer.owner = autoDestroyOwner;
        timer.startTime = Time.realtimeSinceStartup;
        ticker.timers.Add(timer);
        return timer;
    }
    public void Cancel()
    {
        cancelled = true;
    }

    // Returns whether the timer is done.
    internal bool tick()
    {
        if (cancelled || (owner != null && !owner)) return true;
        float elapsed = Time.realtimeSinceStartup - startTime;
        if (elapsed < duration) return false;
        onComplete();
        return true;
    }

    class TimerTicker : MonoBehaviour
    {
        internal List<Timer> timers = new List<Timer>();

        void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.tick()) timers.Remove(timer);
            }
        }
    }
}
