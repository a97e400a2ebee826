// Stand-in for the third-party UnityMainThreadDispatcher helper: EnqueueAction may be called from
// any thread; the actions run in order on the main thread in the dispatcher's next Update. The
// dispatcher object is created on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static readonly Queue<Action> queue = new Queue<Action>();
    static UnityMainThreadDispatcher dispatcher;

    public static void EnqueueAction(Action action)
    {
        lock (queue)
        {
            if (!dispatcher) dispatcher = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
            queue.Enqueue(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in actions) action();
    }
}
