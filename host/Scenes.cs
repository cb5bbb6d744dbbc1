using System.Collections.Generic;
using DG.Tweening;
using scene_ready;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene files, written as code: each builder places the real classes and prefabs the way the
/// scene would have, with the objects the code finds by tag or name, and wires the inspector
/// fields and button events. SceneManager.sceneBuilder calls Build after a LoadScene.
/// </summary>
public static class Scenes
{
	// The coupon panel's code list (an inspector value of csCouponManager).
	public static readonly string[] CouponCodes = { "WELCOME5000", "GIFT5000" };

	// The roots this builder made for the current scene (Game.FindObject looks in them for inactive
	// objects).
	public static readonly List<GameObject> Roots = new List<GameObject>();

	public static void Build(string name)
	{
		Roots.RemoveAll(r => r == null);
		System.Console.WriteLine("[scene " + name + "]");
		switch (name)
		{
			case "Intro": Intro(); break;
			case "LoadAsync": LoadAsync(); break;
			case "Ready": Ready(); break;
			case "Enchant": Enchant(); break;
			case "Battle": Battle(); break;
			case "GameOverPurchase": break;
			default: Debug.LogError("no scene " + name); break;
		}
	}

	// ---------------------------------------------------------------- Intro, LoadAsync

	/// <summary>
	/// The ads start with the game; the intro animation's clip ends with the OnIntroDone event.
	/// </summary>
	static void Intro()
	{
		csSingleton<UnityAdMgr>.instance.Initialize();
		GameObject intro = Obj("IntroAnimation");
		Animator anim = intro.AddComponent<Animator>();
		anim.AddClip("intro", "OnIntroDone");
		intro.AddComponent<csIntroAnimation>();
		anim.SetBool("intro", true);
	}

	/// <summary>
	/// The scripts have no loader for this scene, so its part is done here: every table through
	/// TableManager, then on to Ready.
	/// </summary>
	static void LoadAsync()
	{
		TableManager tm = csSingleton<TableManager>.instance;
		tm.LoadTable_BossRuler();
		tm.LoadTable_CharacterBuy();
		tm.LoadTable_MissionObject();
		tm.LoadTable_DropItems();
		tm.LoadTable_DropItemTable();
		tm.LoadTable_ProductList();
		tm.LoadTable_StageInfo();
		tm.LoadTable_Players(Resources.Load("Tables/PlayerStat") as TextAsset);
		tm.LoadTable_Enemies(Resources.Load("Tables/EnemyStat") as TextAsset);
		tm.LoadTable_OperationWave(Resources.Load("Tables/OperationWave") as TextAsset);
		Debug.Log("tables loaded.");
		SceneManager.LoadScene("Ready");
	}

	// ---------------------------------------------------------------- Ready

	static void Ready()
	{
		Obj("ReadyManager", null, "ReadyManager").AddComponent<csReadySceneManager>();

		// The ring: heroes stand round the centre (the setter turns one slot per hero); the camera
		// is parented to the centre once they exist and turns with it.
		GameObject center = Obj("CharCenter");
		GameObject cam = Obj("Main Camera", null, "MainCamera", new Vector3(0, 2.5f, -11f));
		cam.AddComponent<Camera>();
		GameObject face = Obj("UserFace", cam.transform, null, Vector3.zero);
		GameObject ring = Obj("CharacterSetter");
		Obj("CharPos", ring.transform, null, new Vector3(0, 0, 5f));
		// The trigger turns with the camera and stands where slot 5 stands at angle 0.
		float slot5 = 5 * 2 * Mathf.PI / csSingleton<CurrentData>.instance.m_charInfo.Length;
		GameObject front = Obj("EnterTrigger", center.transform, null, new Vector3(Mathf.Sin(slot5) * 5f, 0, Mathf.Cos(slot5) * 5f));
		SphereCollider touch = front.AddComponent<SphereCollider>();
		touch.radius = 0.5f;
		touch.isTrigger = true;
		touch.enabled = false;

		GameObject curtain = Obj("Curtain");
		curtain.AddComponent<DOTweenAnimation>();

		GameObject data = Obj("CharacterData");
		csReadyCharacterData cd = data.AddComponent<csReadyCharacterData>();
		cd.m_className = Label("CharClass", data.transform);
		cd.m_level = Label("CharLevel", data.transform);
		cd.m_hp = Label("CharHp", data.transform);
		cd.m_atk = Label("CharAtk", data.transform);

		csCharacterSetter setter = ring.AddComponent<csCharacterSetter>();
		front.AddComponent<csCharacterSelectTrigger>().m_setter = setter;
		setter.m_커튼 = curtain;
		setter.m_charPos = ring.transform.Find("CharPos");
		setter.m_charCenter = center.transform;
		setter.m_userFace = face.transform;
		setter.m_cam = cam.transform;
		setter.m_data = cd;
		setter.m_myCollider = touch;
		setter.m_startButton = Btn("StartButton", null, "START", () =>
		{
			// Enter the battle with the entered hero as the main one.
			string cls = setter.GetSelectedClassName();
			foreach (CurrentData.CharInfo info in csSingleton<CurrentData>.instance.m_charInfo)
				info.isMain = info.className == cls;
			SceneManager.LoadScene("Battle");
		});
		// Start waits for an entered hero.
		setter.m_startButton.interactable = false;
		setter.m_buyButton_Money = Btn("BuyMoneyButton", null, "", setter.OnButton_BuyCharacter_Money, false);
		setter.m_buyButton_Gold = Btn("BuyGoldButton", null, "", setter.OnButton_BuyCharacter_Gold, false);
		setter.m_buyButton_Ads = Btn("BuyAdsButton", null, "", setter.OnButton_BuyCharacter_Ads, false);
		setter.m_virtualButton_Ads = Btn("VirtualAdsButton", null, "", null, false);
		setter.btn_BuyCharacter = Btn("SaleBuyButton", null, "SALE", setter.Sale_BuyCharacter, false).gameObject;
		GameObject sale = setter.btn_BuyCharacter;
		// A closed offer (status 2, csCharacterSetter.CloseSale) stays closed.
		setter.btn_OpenBuyCharacter = Btn("SaleOpenButton", null, "SALE", () => sale.SetActive(true), PlayerPrefs.GetInt("int_Sale_Status") != 2).gameObject;

		// Coupons.
		GameObject panel = Obj("CouponPanel");
		InputField input = Obj("CouponInput", panel.transform).AddComponent<InputField>();
		Text result = Label("CouponResult", panel.transform);
		Button reset = Btn("CouponResetButton", panel.transform, "RESET", null, false);
		csCouponManager coupon = panel.AddComponent<csCouponManager>();
		coupon.m_input = input;
		coupon.m_result = result;
		coupon.m_resetButton = reset.gameObject;
		coupon.couponCodes = CouponCodes;
		input.onEndEdit.AddListener(coupon.OnEditDone);

		// The no-ad button (opens Enchant once bought/connected) and the best time.
		BuyButton<csBuyButton>("NoAdButton", "sr_buy_NOAD");
		Label("BestTime", null, "--:--").gameObject.AddComponent<csTimeBestText>();

		setter.SetCharacters();
	}

	// ---------------------------------------------------------------- Enchant

	static readonly string[] Stats = { "HP", "ATK", "ANGLE", "SPD", "ATKSPD" };

	static void Enchant()
	{
		Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		GameObject editor = Obj("PosManager");
		csEnchant_PosManager mgr = editor.AddComponent<csEnchant_PosManager>();

		// Four formation toggles, each its formation's use flag (several may be on), each with its
		// "no" marker; a change shows the marker and the first formation that is on.
		GameObject group = Obj("FormationGroup");
		csEnchant_FormationGroup fg = group.AddComponent<csEnchant_FormationGroup>();
		fg.m_posManager = mgr;
		for (int i = 0; i < 4; i++)
		{
			GameObject f = Obj("Formation" + (i + 1), group.transform);
			Text label = Label("Formation" + (i + 1) + "_Label", f.transform, "Formation " + (i + 1));
			Obj("Formation" + (i + 1) + "_no", f.transform);
			int index = i;
			f.AddComponent<Toggle>().onValueChanged.AddListener(on =>
			{
				fg.OnCheckedNoUse(index, !on);
				fg.OnToggleChanged();
			});
			csEnchant_PosButton pb = f.AddComponent<csEnchant_PosButton>();
			pb.m_index = i;
			pb.m_label = label;
		}

		// One stat modifier parent per slot, each with its five stats and their + / - buttons.
		mgr.m_formationGroup = fg;
		mgr.m_statModifiers = new csEnchant_Parent_StatModifier[6];
		for (int s = 0; s < 6; s++)
		{
			GameObject slot = Obj("Slot" + (s + 1));
			foreach (string st in Stats)
			{
				string n = "Slot" + (s + 1) + "_" + st;
				GameObject stat = Obj(n, slot.transform);
				csEnchant_StatModifier sm = stat.AddComponent<csEnchant_StatModifier>();
				sm.statName = st;
				sm.m_text = stat.AddComponent<Text>();
				Btn(n + "_Plus", stat.transform, "+", sm.OnPlus);
				Btn(n + "_Minus", stat.transform, "-", sm.OnMinus);
			}
			mgr.m_statModifiers[s] = slot.AddComponent<csEnchant_Parent_StatModifier>();
		}

		GameObject points = Obj("Points");
		points.AddComponent<csEnchant_Points>().m_text = Label("PointsText", points.transform);

		GameObject back = Obj("BackButton");
		Label("BackButton_Label", back.transform, "BACK");
		back.AddComponent<Button>();
		back.AddComponent<csEnchant_BackBtn>().m_mgr = mgr;

		BuyButton<csBuyButton_AddSidekickSlot>("BuySlot5th", "sr_sidekick_slot_5th");
		BuyButton<csBuyButton_AddSidekickSlot>("BuySlot6th", "sr_sidekick_slot_6th");
	}

	// ---------------------------------------------------------------- Battle

	static void Battle()
	{
		CurrentData cd = csSingleton<CurrentData>.instance;
		TableManager tm = csSingleton<TableManager>.instance;

		// Cameras: the main one follows the hero (csCameraManager), the world-space UI camera holds
		// the HP bars, the skill watch camera stands by.
		GameObject ui = Obj("WorldSpaceUICamera", null, "WorldSpaceUICamera", new Vector3(0, 15f, -17.9f));
		Camera uiCam = ui.AddComponent<Camera>();
		GameObject watch = Obj("SkillWatchCamera", null, "SkillWatchCamera", new Vector3(0, 15f, -17.9f));
		Camera watchCam = watch.AddComponent<Camera>();
		GameObject main = Obj("Main Camera", null, "MainCamera", new Vector3(0, 15f, -17.9f));
		main.transform.eulerAngles = new Vector3(40f, 0, 0);
		Camera mainCam = main.AddComponent<Camera>();
		csCameraManager camMgr = AddWired<csCameraManager>(main, c =>
		{
			c.m_mainCam = mainCam;
			c.m_UICam = uiCam;
			c.m_watchSkillCam = watchCam;
		});

		Obj("PoolManager", null, "PoolManager").AddComponent<csPool_User>();
		GameObject enemies = Obj("EnemyManager", null, "EnemyManager");
		Obj("EnemyArmy", null, "EnemyArmy");

		// Where the caged sidekicks appear.
		GameObject helper = Obj("Dummy_Helper");
		Vector3[] spots = { new Vector3(-6, 0, 6), new Vector3(6, 0, 6), new Vector3(-6, 0, -6), new Vector3(6, 0, -6) };
		for (int i = 0; i < spots.Length; i++) Obj("HelperPoint" + (i + 1), helper.transform, null, spots[i]);

		// The continue canvas, hidden until a death, and the game scene manager (its Start wires
		// the two buttons).
		GameObject canvas = Obj("CanvasContinue");
		csCanvasContinue cc = canvas.AddComponent<csCanvasContinue>();
		cc.m_image = canvas.AddComponent<Image>();
		cc.m_text = Label("ContinueCount", canvas.transform, "");
		cc.m_btn_back = Btn("ContinueBackButton", canvas.transform, "BACK", null, false);
		csGameSceneManager gsm = Obj("GameSceneManager", null, "GameSceneManager").AddComponent<csGameSceneManager>();
		gsm.m_canvasContinue = cc;
		gsm.m_btn_continue = Btn("ContinueButton", canvas.transform, "CONTINUE", null);
		canvas.SetActive(false);

		// The clock, the best time shown with it, the wave banner and the debug panel.
		GameObject time = Obj("TimeText");
		time.AddComponent<Text>();
		csTimeText tt = time.AddComponent<csTimeText>();
		tt.m_clockImage = Obj("ClockImage", null, null, null, false);
		GameObject best = Obj("HighScore", null, null, null, false);
		best.AddComponent<Text>();
		best.AddComponent<csTimeBestText>();
		tt.m_highScore = best;
		GameObject wave = Obj("WaveDisplay");
		Label("WaveText", wave.transform);
		wave.AddComponent<csWaveDisplay>();
		GameObject debug = Obj("DebugData");
		debug.AddComponent<csDebugDataParent>().m_text = Label("DebugText", debug.transform);

		// The hero: the main class's look at its level, its formation and its HP bar.
		CurrentData.CharInfo hero = null;
		foreach (CurrentData.CharInfo info in cd.m_charInfo) if (info.isMain) { hero = info; break; }
		string look = tm.m_playerStat.FindAll_클래스(hero.className).Find(x => x.레벨.Equals(hero.level.ToString())).겉모습프리팹;
		GameObject player = Object.Instantiate(Resources.Load("Prefabs/Characters/" + look) as GameObject);
		player.tag = "Player";
		player.transform.position = Vector3.zero;
		player.AddComponent<csPlayerCtrl>();
		player.GetComponent<csCharStats>().InitStats_Player(hero.className, hero.level, "addAtkBoundary");
		player.SendMessage("LoadSkill", hero.className, SendMessageOptions.DontRequireReceiver);

		// The slots stand in the default layout round the hero (csSidekickPosManager's def_pos); a
		// saved formation in use moves them.
		GameObject formation = Obj("SidekickPosManager");
		Vector3[] layout = { new Vector3(-1.5f, 0, -1.5f), new Vector3(0, 0, -1.5f), new Vector3(1.5f, 0, -1.5f),
			new Vector3(0, 0, 1.5f), new Vector3(1.5f, 0, 1.5f), new Vector3(-1.5f, 0, 1.5f) };
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Obj("SidekickPos" + (i + 1), formation.transform, null, layout[i]);
			slot.AddComponent<MeshRenderer>();
			SphereCollider bound = slot.AddComponent<SphereCollider>();
			bound.radius = 1f;
			bound.isTrigger = true;
			bound.enabled = false;
		}
		formation.AddComponent<csSidekickPosManager>();
		formation.SendMessage("InitSelf", player.transform);

		GameObject bar = Object.Instantiate(Resources.Load("Prefabs/UIpf_HPbar") as GameObject);
		bar.transform.SetParent(ui.transform);
		player.GetComponent<csCharBaseBehavior>().SetNameAndHpBar(hero.className, bar);
		camMgr.m_target = player.transform;

		// Caged sidekicks, the clock and the waves (the first comes at the wave manager's Start).
		csSingleton<SidekickManager>.instance.InitSidekickIndex();
		csSingleton<SidekickManager>.instance.SidekickStart();
		time.SendMessage("StartUpdate");
		EnemyManager waves = enemies.AddComponent<EnemyManager>();
		waves.m_waveDisplay = wave;
		waves.m_timeText = time;
	}

	// ---------------------------------------------------------------- helpers

	static GameObject Obj(string name, Transform parent = null, string tag = null, Vector3? local = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent);
		else Roots.Add(go);
		if (local.HasValue) go.transform.localPosition = local.Value;
		if (!active) go.SetActive(false);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string name, Transform parent, string label, UnityAction onClick, bool active = true)
	{
		GameObject go = Obj(name, parent);
		Label(name + "_Label", go.transform, label);
		Button b = go.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		if (!active) go.SetActive(false);
		return b;
	}

	/// <summary>
	/// A buy button: a Button with its label child, then the buy script (its Awake reads both).
	/// </summary>
	static T BuyButton<T>(string name, string code) where T : csBuyButton
	{
		GameObject go = Obj(name);
		Label(name + "_Label", go.transform);
		go.AddComponent<Button>();
		T b = go.AddComponent<T>();
		b.m_purchaseCode = code;
		return b;
	}

	/// <summary>
	/// Adds a component whose Awake reads inspector fields: the fields are set while the object is
	/// inactive, so Awake runs with them, as when a scene loads.
	/// </summary>
	static T AddWired<T>(GameObject go, System.Action<T> wire) where T : Component
	{
		bool was = go.activeSelf;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		wire(c);
		go.SetActive(was);
		return c;
	}
}
