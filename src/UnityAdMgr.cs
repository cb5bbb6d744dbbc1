/*
 * Holds a game id string and two video id strings as constants; Initialize only prints a message.
 */
using UnityEngine;

public class UnityAdMgr : csSingleton<UnityAdMgr>
{
	private const string game_id = "YOUR_UNITY_ADS_GAME_ID";

	private const string rewarded_video_id = "rewardedVideo";

	private const string just_video_id = "justVideo";

	public void Initialize()
	{
		MonoBehaviour.print("renronex ads Initialize - YOUR_UNITY_ADS_GAME_ID");
	}
}
