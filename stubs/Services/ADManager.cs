// Stand-in for the ad service (rewarded video ads, ADManager).
// It is not the real one: no ad is ever loaded, so a reward request is answered "no ad". Only a
// test's own call (MakeAdReadyForTest) makes an ad ready; the next request then completes it at
// once and gives its reward.

public enum RewardType
{
	BuyCharacter,
}

public class ADManager : csSingleton<ADManager>
{
	public enum ADState
	{
		None,
		Ready,
	}

	public static ADManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// None while no ad is ready to show.
	/// </summary>
	public ADState displayStatus { get; private set; }

	// The ring that asked for the hero reward.
	public csCharacterSetter characterSetter;

	// The "more sidekicks" ad reward; never earned here.
	public bool MoreSidekick;

	public void RequestReward(RewardType type)
	{
		if (displayStatus == ADState.None)
		{
			print("no ad : reward " + type + " not given");
			return;
		}

		// The ad that a test made ready is watched to the end at once.
		displayStatus = ADState.None;
		print("ad completed : reward " + type);
		GiveReward(type);
	}

	private void GiveReward(RewardType type)
	{
		switch (type)
		{
		case RewardType.BuyCharacter:
			if (characterSetter != null)
			{
				characterSetter.Callback_AdsCharacter();
			}
			break;
		}
	}

	/// <summary>
	/// For tests only: one ad becomes ready to show.
	/// </summary>
	public void MakeAdReadyForTest()
	{
		displayStatus = ADState.Ready;
		print("ad ready for test");
	}
}
