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
    Action<float> onUpdate;
    bool isLooped;
    MonoBehaviour owner;
    float startTime;
    bool cancelled;

    // The engine has one clock, so useRealTime changes nothing here.
    public static Timer Register(float duration, Action onComplete, Action<float> onUpdate = null,
        bool isLooped = false, bool useRealTime = false, MonoBehaviour autoDestroyOwner = null)
    {
        if (!ticker) ticker = new GameObject("TimerTicker").AddComponent<TimerTicker>();
        Timer timer = new Timer();
        timer.duration = duration;
        timer.onComplete = onComplete;
        timer.onUpdate = onUpdate;
        timer.isLooped = isLooped;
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
        if (onUpdate != null) onUpdate(elapsed);
        if (elapsed < duration) return false;
        onComplete();
        startTime = Time.realtimeSinceStartup;
        return !isLooped;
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
