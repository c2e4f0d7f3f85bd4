using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>Runs actions handed in from other threads on the main thread, in a later Update.</summary>
    public class ThreadCrossHelper : MonoSingleton<ThreadCrossHelper>
    {
        private readonly ConcurrentQueue<(Action action, float delay)> arrived = new ConcurrentQueue<(Action, float)>();
        private readonly List<(Action action, float time)> waiting = new List<(Action, float)>();

        public void ExecuteOnMainThread(Action action, float delay = 0)
        {
            arrived.Enqueue((action, delay));
        }

        private void Update()
        {
            while (arrived.TryDequeue(out var item))
                waiting.Add((item.action, Time.time + item.delay));
            foreach (var item in waiting.FindAll(w => w.time <= Time.time))
            {
                waiting.Remove(item);
                item.action();
            }
        }
    }
}
