/*
 * Keeps two key constants that nothing reads, and init and onEvent have empty bodies, so calls
 * through this class do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThirdPartAppsFlyer
{
    const string szEventID = "YOUR_APPSFLYER_DEV_KEY";
    const string szAppleID = "YOUR_APPLE_APP_ID";

    public static void init(Transform trans = null)
    {
    }

    public static void onEvent(string Event, Dictionary<string, string> dic)
    {
    }
}
