/*
 * Instance is set in Awake, so the component must be in a scene and awake before anyone calls it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named timers run on this behaviour's Update: a one-shot calls back once after its delay, a
/// repeating one every interval until destroyed. Adding a key again replaces its timer.
/// </summary>
public class TimerMgr : MonoBehaviour
{
    private class Timer
    {
        public float interval;
        public float remaining;
        public bool repeat;
        public Action callback;
    }

    public static TimerMgr Instance;

    private Dictionary<string, Timer> m_Timers = new Dictionary<string, Timer>();

    void Awake()
    {
        Instance = this;
    }

    public void AddTimer(string key, float seconds, Action callback)
    {
        m_Timers[key] = new Timer { interval = seconds, remaining = seconds, callback = callback };
    }

    public void AddTimerRepeat(string key, float interval, Action callback)
    {
        m_Timers[key] = new Timer { interval = interval, remaining = interval, repeat = true, callback = callback };
    }

    public void Destroy(string key)
    {
        m_Timers.Remove(key);
    }

    public bool IsRunning(string key)
    {
        return m_Timers.ContainsKey(key);
    }

    void Update()
    {
        // Looping over a copy of the keys lets callbacks add or destroy timers mid-loop; a timer
        // added this way starts counting on the next frame.
        foreach (string key in new List<string>(m_Timers.Keys))
        {
            Timer timer;
            if (!m_Timers.TryGetValue(key, out timer))
            {
                continue;
            }
            timer.remaining -= Time.deltaTime;
            if (timer.remaining > 0)
            {
                continue;
            }
            // Adding the interval, instead of resetting to it, keeps the schedule: interval 1 with
            // remaining -0.2 gives 0.8, and a long frame still fires only once.
            if (timer.repeat)
            {
                timer.remaining += timer.interval;
            }
            else
            {
                // Removed before the callback runs, so the callback can add the same key again.
                m_Timers.Remove(key);
            }
            timer.callback();
        }
    }
}
