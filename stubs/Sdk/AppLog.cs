// Stand-in for the AppLog analytics SDK that ThirdPartEventTool and GameInit call.
// This is a plain stand-in: each call logs what it is given with Debug.Log, e.g.
// "AppLog.OnEvent finish_map_3 {WinCount=win}"; nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;

public static class AppLog
{
    public static void Init()
    {
        UnityEngine.Debug.Log("AppLog.Init");
    }

    public static void OnEvent(string eventName, Dictionary<string, string> parameters)
    {
        string args = parameters == null
            ? "{}"
            : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        UnityEngine.Debug.Log("AppLog.OnEvent " + eventName + " " + args);
    }

    public static void OnResume()
    {
        UnityEngine.Debug.Log("AppLog.OnResume");
    }
}
