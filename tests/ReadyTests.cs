/*
 * These tests check the Ready scene's hero ring, the buy buttons, the formation editor and the SDK
 * listeners. Each test starts from the base class's fresh boot with its own PlayerPrefs file, on
 * the warrior. Typed commands go through Run, and the checks read UI text, renderer tints,
 * PlayerPrefs keys and the captured log. A drag needs a following wait so the ring can coast and
 * snap before its text is read.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Ready scene's hero ring and unlocks, the buy buttons, the formation editor and the SDK bridge.
/// Ring slots (hero buy table order): 3 아처02 (판매), 4 마법사02 (골드), 5 워리어 (entered first).
/// `drag CharacterSetter -95` turns the ring one slot back (to slot 4), -100 coasts two (slot 3).
/// </summary>
public class ReadyTests : GameTest
{
	/// <summary>
	/// Assert.Equal compares these tint colors exactly, so each must match what the ring writes.
	/// Selected is built from Color32 180/255, about 0.706 per channel.
	/// </summary>
	static readonly Color Locked = new Color(0, 0, 0);
	static readonly Color Unselected = new Color(0.1f, 0.1f, 0.1f);
	static readonly Color Selected = new Color32(180, 180, 180, 255);

	/// <summary>
	/// Reads _Color from the property block of the hero's "Body" child renderer, not from its
	/// material. A hero without that child throws here.
	/// </summary>
	static Color Tint(string hero)
	{
		MaterialPropertyBlock b = new MaterialPropertyBlock();
		Game.FindObject(hero).transform.Find("Body").GetComponent<Renderer>().GetPropertyBlock(b);
		return b.GetColor("_Color");
	}

	/// <summary>
	/// The start button's interactable flag is used as the sign that the centred hero is owned.
	/// </summary>
	static bool CanStart() { return Find<Button>("StartButton").interactable; }

	[Fact]
	public void HeroRing_TintsByOwnershipSnapsToAHeroAndUnlocksWithGold()
	{
		Assert.Equal("워리어", TextOf("CharClass"));
		Assert.Equal("250", TextOf("CharHp"));
		Assert.Equal(Selected, Tint("Char_Warrior(Clone)"));
		Assert.Equal(Unselected, Tint("Char_Healer(Clone)"));
		Assert.Equal(Locked, Tint("Char_Wizard02(Clone)"));
		Assert.Equal(Locked, Tint("Char_Archer02(Clone)"));

		// After -95 and a one-second settle, the centre turns to 327.27 degrees, which is 360
		// minus 32.73, one slot back.
		Run("drag CharacterSetter -95", "wait 1");
		Assert.Equal(327.27f, Game.FindObject("CharCenter").transform.localEulerAngles.y, 2);
		Assert.Equal("마법사02", TextOf("CharClass"));
		Assert.Equal("1", TextOf("CharLevel"));
		Assert.Equal("150", TextOf("CharHp"));
		Assert.Equal("20", TextOf("CharAtk"));
		Assert.False(CanStart());
		// The label shows this hero's gold price. The ad button stays hidden because no ad has
		// been made ready.
		Assert.Equal("40000", TextOf("BuyGoldButton_Label"));
		Assert.False(Active("BuyAdsButton"));

		// 30000 is below the 40000 price, so the popup refuses. Yes only closes it, and the null
		// check after the 0.1 s wait proves it closed.
		PlayerPrefs.SetInt("SR_GOLD", 30000);
		Run("click BuyGoldButton");
		Assert.Equal("골드가 부족합니다.", TextOf("Message"));
		Run("click Yes", "wait 0.1");
		Assert.Null(GameObject.FindGameObjectWithTag("WasabiPopup"));

		// Two coupons make exactly the price.
		Run("type CouponInput WELCOME5000", "type CouponInput GIFT5000", "click BuyGoldButton");
		Assert.Equal("캐릭터 구매", TextOf("Title"));
		Assert.Equal("40000 골드로 이 캐릭터를 구매하시겠습니까?", TextOf("Message"));
		string log = Run("click Yes", "wait 0.1");
		// The log line shows the charge, its kind and the balance after: 30000 + 5000 + 5000 -
		// 40000 = 0.
		Assert.Contains("gold -40000 (kind 0) : 0", log);
		Assert.Equal(0, PlayerPrefs.GetInt("SR_GOLD"));
		// Ownership of ring slot 4 is saved under SR_GOLD_CHARACTER_4 with the value 1.
		Assert.Equal(1, PlayerPrefs.GetInt("SR_GOLD_CHARACTER_4"));
		Assert.True(CanStart());
		Assert.False(Active("BuyGoldButton"));
		Assert.Equal(Selected, Tint("Char_Wizard02(Clone)"));
	}

	[Fact]
	public void HeroRing_StoreAndAdUnlocksGoThroughTheirStandIns_AHandSentAnswerUnlocksNothing()
	{
		// -100 with a two-second settle coasts two slots, onto slot 3.
		Run("drag CharacterSetter -100", "wait 2");
		Assert.Equal("아처02", TextOf("CharClass"));
		Assert.Equal("60000", TextOf("BuyGoldButton_Label"));
		// A store buy sent straight to the setter leaves the hero locked: no start, gold button
		// still shown.
		Run("send CharacterSetter OnButton_BuyCharacter_Money");
		Assert.False(CanStart());
		Assert.True(Active("BuyGoldButton"));

		// No ad is ready: the request is answered "no ad", and the ad's answer sent by hand is
		// refused.
		Run("drag CharacterSetter 95", "wait 1");
		Assert.Equal("마법사02", TextOf("CharClass"));
		Assert.False(Active("BuyAdsButton"));
		string log = Run("send CharacterSetter OnButton_BuyCharacter_Ads", "send CharacterSetter Callback_AdsCharacter");
		// The answer sent by hand is rejected, and an error naming it appears in the log.
		Assert.Contains("error: Callback_AdsCharacter", log);
		Assert.False(CanStart());
		Assert.False(PlayerPrefs.HasKey("SR_GOLD_CHARACTER_4"));
		Assert.Equal(Locked, Tint("Char_Wizard02(Clone)"));

		// The ring is turned away and back so slot 4 is centred again once an ad is ready, and the
		// ad button is then checked for it.
		ADManager.Instance.MakeAdReadyForTest();
		Run("drag CharacterSetter 95", "wait 1", "drag CharacterSetter -95", "wait 1");
		Assert.True(Active("BuyAdsButton"));
		Run("click BuyAdsButton");
		Assert.Equal(1, PlayerPrefs.GetInt("SR_GOLD_CHARACTER_4"));
		Assert.True(CanStart());
		Assert.False(Active("BuyAdsButton"));

		// A recorded store receipt makes the sold hero owned when the ring is built again.
		csSingleton<IAPMgr_Title>.instance.RecordPurchaseForTest("sr_buy_class_archer_02");
		// Reloading the scene rebuilds the ring. It comes back on 마법사02, and the recorded receipt
		// now shows 아처02 as owned but unselected.
		Run("scene Ready", "wait 1");
		Assert.Equal("마법사02", TextOf("CharClass"));
		Assert.Equal(Unselected, Tint("Char_Archer02(Clone)"));
		Run("drag CharacterSetter -95", "wait 1");
		Assert.Equal("아처02", TextOf("CharClass"));
		Assert.False(Active("BuyGoldButton"));
		Assert.True(CanStart());
	}

	[Fact]
	public void GoldFlag_UnlocksTheSoldHeroButOnlyValueOneUnlocksAGoldHero()
	{
		// A gold flag of 1 unlocks the sold hero in slot 3, while a present key holding 0 leaves
		// the gold hero in slot 4 locked.
		PlayerPrefs.SetInt("SR_GOLD_CHARACTER_3", 1);
		PlayerPrefs.SetInt("SR_GOLD_CHARACTER_4", 0);
		Run("drag CharacterSetter -100", "wait 2");
		Assert.Equal("아처02", TextOf("CharClass"));
		Assert.False(Active("BuyGoldButton"));
		Assert.True(CanStart());

		Run("drag CharacterSetter 95", "wait 1");
		Assert.Equal("마법사02", TextOf("CharClass"));
		Assert.True(Active("BuyGoldButton"));
		Assert.False(CanStart());
	}

	[Fact]
	public void Sale_NoPaysNothing_BuyingTheOfferHeroWithGoldClosesTheOfferForGood()
	{
		// 150000 is exactly 마법사04's price, since a yes leaves the gold at 0.
		PlayerPrefs.SetInt("SR_GOLD", 150000);
		Run("drag CharacterSetter 260", "wait 1");
		Assert.Equal("마법사04", TextOf("CharClass"));
		Assert.True(Active("SaleOpenButton"));
		Run("click BuyGoldButton", "click No", "wait 0.1");
		Assert.False(PlayerPrefs.HasKey("SR_GOLD_CHARACTER_9"));
		Assert.Equal(150000, csSingleton<CurrentData>.instance.GetGold());
		Assert.True(Active("SaleOpenButton"));

		// The sale button stays hidden after the buy and after a scene reload, so the closed offer
		// is kept.
		Run("click BuyGoldButton", "click Yes", "wait 0.1");
		Assert.Equal(0, csSingleton<CurrentData>.instance.GetGold());
		Assert.False(Active("SaleOpenButton"));
		Run("scene Ready", "wait 1");
		Assert.False(Active("SaleOpenButton"));
	}

	[Fact]
	public void LevelUpMoney_IsHalfBelowLevelTwentyAndFullFromIt()
	{
		csCharacterSetter setter = Find<csCharacterSetter>("CharacterSetter");
		// Index 5 of m_charInfo is the warrior, the hero the ring starts on. Its level changes the
		// price at once, with no ring movement.
		CurrentData.CharInfo warrior = csSingleton<CurrentData>.instance.m_charInfo[5];
		Assert.Equal(100, setter.GetCurrentLevelUpMoney());
		warrior.level = 19;
		// Level 19 costs 1000, but level 20 costs 2100, so the half price stops at 20.
		Assert.Equal(1000, setter.GetCurrentLevelUpMoney());
		warrior.level = 20;
		Assert.Equal(2100, setter.GetCurrentLevelUpMoney());
	}

	[Fact]
	public void BuyButtons_TurnOnWhenConnectedOpenEnchantAndShowTheSlotBought()
	{
		Run("scene Ready");
		// NoAdButton starts non-interactable and turns on only after the connection query logged
		// 0.1 s later.
		Assert.False(Find<Button>("NoAdButton").interactable);
		// A first label set in the inspector shows once the button wakes.
		GameObject labelled = new GameObject("Labelled");
		labelled.SetActive(false);
		Text label = new GameObject("Labelled_Label").AddComponent<Text>();
		label.transform.SetParent(labelled.transform);
		labelled.AddComponent<Button>();
		csBuyButton buy = labelled.AddComponent<csBuyButton>();
		// The private field is set by reflection before the object is activated, so the button
		// reads it when it wakes. The label child is named after the button plus "_Label", as the
		// scene's labels are.
		typeof(csBuyButton).GetField("m_firstBtnText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(buy, "광고 제거");
		labelled.SetActive(true);
		Assert.Equal("광고 제거", label.text);

		string log = Run("wait 0.1");
		Assert.Contains("구라처리... 구글에게 sr_buy_NOAD를 샀는지 문의...", log);
		Assert.True(Find<Button>("NoAdButton").interactable);

		// The click on NoAdButton loads the Enchant scene, where the slot buttons are read.
		Run("click NoAdButton", "wait 0.2");
		Assert.Equal("Enchant", SceneManager.GetActiveScene().name);
		Assert.False(Find<Button>("BuySlot5th").interactable);
		Assert.Equal("구매완료", TextOf("BuySlot6th_Label"));
		Assert.False(Active("Slot5"));

		// The slot popup's yes answer, which no button of the scene opens.
		Game.FindObject("BuySlot6th").SendMessage("OnCallback_BuySlot");
		Run("wait 0.1");
		// The yes answer sets only the 6th-slot flag, and it makes Slot5 active while Slot6 stays
		// hidden.
		Assert.True(SRPG_StaticClass.m_buyTest_6th);
		Assert.False(SRPG_StaticClass.m_buyTest_5th);
		Assert.True(Active("Slot5"));
		Assert.False(Active("Slot6"));
	}

	[Fact]
	public void IsBuyThisProduct_MatchesNoAdBefore5thBefore6th()
	{
		// A name containing NOAD is judged by the no-ad flag even when it also ends in _5th. The
		// capacity follows the slot flags: 5 with the 5th, 6 with the 6th.
		SRPG_StaticClass.m_buyTest_5th = true;
		Assert.False(SRPG_StaticClass.IsBuyThisProduct("sr_NOAD_5th"));
		Assert.True(SRPG_StaticClass.IsBuyThisProduct("sr_sidekick_slot_5th"));
		Assert.False(SRPG_StaticClass.IsBuyThisProduct("sr_sidekick_slot_6th"));
		Assert.False(SRPG_StaticClass.IsBuyThisProduct("sr_buy_class_archer_02"));
		Assert.Equal(5, csSingleton<CurrentData>.instance.GetCurrentSidekickCapacity());
		SRPG_StaticClass.m_buyTest_6th = SRPG_StaticClass.m_buyTest_NoAD = true;
		Assert.True(SRPG_StaticClass.IsBuyThisProduct("sr_buy_NOAD"));
		Assert.Equal(6, csSingleton<CurrentData>.instance.GetCurrentSidekickCapacity());
	}

	[Fact]
	public void FormationEditor_ClampsStepsAndReopensWithTheSavedFormation()
	{
		// Formation 3 on and 1 off: formation 3 is the first in use, and the one edited.
		Run("click NoAdButton", "wait 0.2", "toggle Formation3", "toggle Formation1");
		// HP at 0 does not go lower: the minus click prints no formation line.
		Assert.DoesNotContain("formation", Run("click Slot2_HP_Minus"));
		// Eleven plus clicks leave 10, so the step is capped there. Leaving and reopening shows
		// the saved value.
		for (int i = 0; i < 11; i++) Run("click Slot2_HP_Plus");
		Assert.Equal("10", TextOf("Slot2_HP"));
		Run("click BackButton", "wait 0.5", "click NoAdButton", "wait 0.2");
		Assert.True(Find<Toggle>("Formation3").isOn);
		Assert.False(Find<Toggle>("Formation1").isOn);
		Assert.True(Active("Formation1_no"));
		Assert.Equal("10", TextOf("Slot2_HP"));
		Assert.Equal("0", TextOf("Slot1_HP"));
	}

	[Fact]
	public void Sdk_ListenersHandTheJavaCallbacksOnAsManagedData()
	{
		// Each sdk command feeds one listener. A query takes space-separated purchases, each
		// written as itemType,orderId,productId,extension, and an empty query reports 0 purchases.
		string log = Run("sdk init u7 Kim tok9", "sdk initfail no net", "sdk pay sr_noad ord1 NoAds ext1", "sdk payfail cancelled",
			"sdk query inapp,ord1,sr_noad,e1 subs,ord2,sr_sidekick_slot_5th,e2", "sdk query", "sdk queryfail down");
		Assert.Contains("onInitializedAction: userId=u7 userName=Kim userToken=tok9", log);
		Assert.Contains("onInitializeFailedAction: no net", log);
		Assert.Contains("onPaidAction: productId=sr_noad cpOrderId=ord1 productName=NoAds extension=ext1", log);
		Assert.Contains("onPayFailedAction: cancelled", log);
		Assert.Contains("onSuccessAction: 2 purchase(s)", log);
		Assert.Contains("  itemType=subs cpOrderId=ord2 productId=sr_sidekick_slot_5th extension=e2", log);
		Assert.Contains("onSuccessAction: 0 purchase(s)", log);
		Assert.Contains("onFailureAction: down", log);
		Assert.DoesNotContain("error", log);
	}
}
