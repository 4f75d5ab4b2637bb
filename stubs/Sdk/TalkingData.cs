// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAAccount, AccountType) as
// ThirdPartTalkingData calls it. This is a plain stand-in: each call logs what it is given with
// Debug.Log and nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        UnityEngine.Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
    }

    // The device's own identifier, as the engine reports it.
    public static string GetDeviceId()
    {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public static void OnEvent(string eventId, Dictionary<string, object> parameters)
    {
        string args = parameters == null
            ? "{}"
            : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        UnityEngine.Debug.Log("TalkingDataGA.OnEvent " + eventId + " " + args);
    }
}

public enum AccountType
{
    ANONYMOUS,
}

public class TDGAAccount
{
    private readonly string m_AccountId;

    private TDGAAccount(string accountId)
    {
        m_AccountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        UnityEngine.Debug.Log("TDGAAccount.SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type)
    {
        UnityEngine.Debug.Log("TDGAAccount.SetAccountType " + m_AccountId + " " + type);
    }
}
