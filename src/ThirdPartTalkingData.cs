/*
 * Starts the TalkingData game analytics SDK with a fixed app and channel ID, binds an anonymous
 * account keyed by the device ID, and forwards named events with their parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThirdPartTalkingData : MonoBehaviour {
	//appID key
    static string appId = "YOUR_TALKINGDATA_APP_ID";

	//	渠道ID
	static string channelId = "TalkingData";

	public static void init() {
		TalkingDataGA.OnStart(appId, channelId);
		setAccount();
	}

	private  static void setAccount() {
		TDGAAccount td = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
		td.SetAccountType(AccountType.ANONYMOUS);
	}

	public static void onEvent(string Event, Dictionary<string,object> dic){
		TalkingDataGA.OnEvent(Event ,dic);
	}
}
