// Stand-in for the Android ads plugin com.quararix.toutiaoads.Ads that ThirdPartTTAds drives through
// AndroidJavaObject. No ad network is reached: each call is answered as the plugin answers it, by
// UnitySendMessage-style messages to the GameObject "ThirdPartTTAds", delivered on the next frame.
// Every ad loads, and every rewarded ad is watched to the end.
using UnityEngine;

namespace Sdk
{
    public class ToutiaoAdsPlugin : IAndroidJavaStandIn
    {
        public const string ClassName = "com.quararix.toutiaoads.Ads";
        const string Receiver = "ThirdPartTTAds";

        static void Send(string method, string arg)
        {
            Engine.QueueMessage(Receiver, method, arg);
        }

        public object Call(string methodName, object[] args)
        {
            Debug.Log("[ads plugin] " + methodName);
            switch (methodName)
            {
                case "InitSDK":
                    Send("onInitBack", string.Join("|", args));
                    break;
                case "LoadRewardVideo":
                    Send("onRewardVideoStartLoad", "reward");
                    Send("onRewardVideoCached", "reward");
                    break;
                case "ShowRewardVideo":
                    Send("onRewardVideoShow", "reward");
                    Send("onRewardVerify", "true|1|reward");
                    Send("onRewardVideoClose", "reward");
                    break;
                case "LoadFullScreenVideo":
                    Send("onFullScreenVideoStartLoad", "full");
                    Send("onFullScreenVideoCached", "full");
                    break;
                case "ShowFullScreenVideo":
                    Send("onFullScreenVideoShow", "full");
                    Send("onFullScreenVideoClose", "full");
                    break;
            }
            return null;
        }
    }
}
