using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The battle: moving, attacking and the weapon kinds, rewards and drops, enemy
/// behaviour, death and continue, the time-attack clock, the wave banner and the victory pose.
/// Every test enters the battle through the Ready scene's start button with the hero it drags to.
/// </summary>
public class BattleTests : GameTest
{
	// Enters the battle; dx drags the ring first (0: the first hero, the warrior).
	void Enter(int dx = 0)
	{
		if (dx != 0) Run("drag CharacterSetter " + dx, "wait 3");
		Run("click StartButton", "wait 1");
	}

	static csCharStats Stats(string name) { return Find<csCharStats>(name); }

	// The HP bar that follows the object (the bars sit under the world-space UI camera).
	static csHpBar Bar(string owner)
	{
		Transform t = Game.FindObject(owner).transform;
		foreach (csHpBar b in Game.FindObject("WorldSpaceUICamera").GetComponentsInChildren<csHpBar>())
			if ((Transform)Field(b, "m_owner") == t) return b;
		return null;
	}

	static float Round(float v) { return (float)System.Math.Round(v, 3); }

	static float Dist(string a, string b)
	{
		return Vector3.Distance(Game.FindObject(a).transform.position, Game.FindObject(b).transform.position);
	}

	[Fact]
	public void Moving_JoystickMovesHeroAndCameraFollows()
	{
		Enter();
		Run("axis 1 0", "wait 2");
		Transform hero = Game.FindObject("Player").transform;
		// spd 2 (warrior level 1) for 60 frames of 1/30 s.
		Assert.Equal(4f, hero.position.x, 3);
		Assert.Equal("run", Find<csAnimator>("Player").m_lastAniName);
		Vector3 cam = Game.FindObject("Main Camera").transform.position;
		Assert.Equal((4f, 15f, -17.9f), (Round(cam.x), Round(cam.y), Round(cam.z)));
		Run("axis 0 0", "wait 0.1");
		Assert.Equal("idle", Find<csAnimator>("Player").m_lastAniName);
	}

	[Fact]
	public void Attack_HeroAndEnemyShootEachOther_BarsFollow()
	{
		Enter();
		Run("spawn 슬라임 0 2", "wait 1");
		Transform slime = Game.FindObject("슬라임_4").transform;
		Assert.Same(slime, Find<csPlayerAI>("Player").GetCurTarget());
		// The warrior's shot (25) and the slime's (8) have landed once each.
		Assert.Equal(35, Stats("슬라임_4").m_curHp);
		Assert.Equal(242, Stats("Player").m_curHp);
		Assert.Equal("242/250", Bar("Player").m_text.text);
		Assert.Equal("35/60", Bar("슬라임_4").m_text.text);
		Assert.Equal(0f, Vector3.Distance(slime.position + new Vector3(0, 1.2f, 0), Bar("슬라임_4").transform.position), 3);
	}

	[Fact]
	public void Attack_WizardAreaHitsAllNearAndCurseHoldStuns()
	{
		Enter(-180);
		Assert.Equal("마법사01", Stats("Player").m_classname);
		Run("spawn 슬라임 0 3", "spawn 슬라임 0.5 3", "wait 1");
		// One cast (20) lands on both, and each wears the curse hold (stunned, can't move).
		foreach (string n in new[] { "슬라임_4", "슬라임_5" })
		{
			Assert.Equal(40, Stats(n).m_curHp);
			Assert.NotNull(Game.FindObject(n).transform.Find("Buff_CurseHold(Clone)"));
			Assert.True(Find<Animator>(n).GetBool("stun"));
			Assert.False((bool)Field(Find<csEnemyAI>(n), "m_bCanMove"));
		}
	}

	[Fact]
	public void Attack_RogueShotFansOutTwoCopies()
	{
		Enter(95);
		Assert.Equal("도적01", Stats("Player").m_classname);
		Run("spawn 슬라임 0 2.5", "wait 0.6");
		GameObject[] shots = GameObject.FindGameObjectsWithTag("Bullet_Player");
		Assert.Equal(3, shots.Length);
		GameObject main = System.Array.Find(shots, s => s.name == "Rogue01_Bullet(Clone)");
		var angles = new System.Collections.Generic.List<float>();
		foreach (GameObject s in shots)
			if (s != main) angles.Add((float)System.Math.Round((s.transform.eulerAngles.y - main.transform.eulerAngles.y + 540f) % 360f - 180f));
		angles.Sort();
		Assert.Equal(new[] { -15f, 15f }, angles.ToArray());
		Run("wait 0.4");
		// Only the main shot (15) meets the slime.
		Assert.Equal(45, Stats("슬라임_4").m_curHp);
	}

	[Fact]
	public void Attack_ArcherShotLeavesTickingPoison()
	{
		csSingleton<IAPMgr_Title>.instance.RecordPurchaseForTest("sr_buy_class_archer_02");
		Enter(-100);
		Assert.Equal("아처02", Stats("Player").m_classname);
		Run("spawn 슬라임 0 3", "wait 1.2");
		// The arrow (18) and the poison's first tick (5), which stays on the slime.
		Assert.Equal(37, Stats("슬라임_4").m_curHp);
		Assert.NotNull(Game.FindObject("슬라임_4").transform.Find("Buff_TickDmg(Clone)"));
	}

	// Counts the live objects of that name (the drops lie at the spot where the enemy died), at
	// most 1 unit from spot if given.
	static int Count(string name, Vector3? spot = null)
	{
		int n = 0;
		foreach (GameObject r in GameObject.FindGameObjectsWithTag("Untagged"))
			if (r.name == name && r.activeInHierarchy && (spot == null || Vector3.Distance(r.transform.position, spot.Value) < 1f)) n++;
		return n;
	}

	[Fact]
	public void EnemyDeath_GivesRewardsDropsAndSoul_PickedUpByTouch()
	{
		Enter();
		Run("spawn 오우거 0 1.5 boss", "wait 0.1", "send 오우거_4 GetDamage 20001");
		// The boss reward (100 gold, 50 exp) and its drop table: 3 sure items, plus the gold drop of
		// a 20001 kill.
		Assert.Equal(100, csSingleton<CurrentData>.instance.GetGold());
		Assert.Equal(50, Stats("Player").m_curExp);
		int atk = Count("pfDrop_Atk(Clone)"), hp = Count("pfDrop_MaxHp(Clone)"), tick = Count("pfDrop_TickHeal(Clone)");
		Assert.Equal(3, atk + hp + tick);
		Assert.Equal(1, Count("pfJustGold(Clone)"));
		Run("wait 0.8");
		Assert.Null(Bar("오우거_4"));
		Assert.NotNull(GameObject.Find("pfDieSoul(Clone)"));
		// The hero walks over the spot and picks everything up.
		string log = Run("axis 0 1", "wait 1", "axis 0 0");
		Assert.Contains("pick gold : 100", log);
		Assert.Equal(200, csSingleton<CurrentData>.instance.GetGold());
		csCharStats hero = Stats("Player");
		Assert.Equal((5 * atk, 30 * hp, 2 * tick), (hero.m_item_atk, hero.m_item_maxHp, hero.m_myTickHeal));
		Assert.Equal(0, Count("pfDrop_Atk(Clone)") + Count("pfDrop_MaxHp(Clone)") + Count("pfDrop_TickHeal(Clone)") + Count("pfJustGold(Clone)"));
	}

	// Spawns an enemy ("CLASS X Z [boss]") and returns its name.
	string Spawn(string args)
	{
		return Run("spawn " + args).Split("spawned ")[1].Split(' ')[0];
	}

	// Makes the first wave flee (it would reach the hero after ~5 s); with no kill reported, no
	// next wave comes.
	void ClearWave()
	{
		SendToEnemies("RunFools");
		Run("wait 2");
	}

	[Fact]
	public void Continue_OfferedOnDeath_ContinuingResurrectsAndPushesEnemiesBack()
	{
		Enter();
		Run("spawn 슬라임 0 1", "wait 0.1");
		float before = Dist("워리어", "슬라임_4");
		Run("send Player GetDamage 1000", "wait 0.1");
		Assert.Equal("WaitContinue", Game.FindObject("워리어").tag);
		Assert.True(Game.FindObject("CanvasContinue").activeSelf);
		Assert.Equal("5", Find<Text>("ContinueCount").text);
		Assert.True(csSingleton<CurrentData>.instance.m_bEnemyStop);
		Run("wait 1");
		Assert.Equal("4", Find<Text>("ContinueCount").text);
		Assert.Equal(0.7f, Find<Image>("CanvasContinue").color.a, 3);
		string log = Run("click ContinueButton", "wait 0.3");
		Assert.Contains("continue : OK", log);
		Assert.False(Game.FindObject("CanvasContinue").activeSelf);
		Assert.True(Dist("워리어", "슬라임_4") > before + 0.5f);
		Run("wait 1");
		Assert.Equal("Player", Game.FindObject("워리어").tag);
		Assert.Equal(250, Stats("워리어").m_curHp);
		Assert.False(csSingleton<CurrentData>.instance.m_bEnemyStop);
	}

	[Fact]
	public void Continue_DecliningAfterTheCountdownEndsInGameOver()
	{
		Enter();
		Run("send Player GetDamage 1000", "wait 4.9");
		Assert.False(Game.FindObject("ContinueBackButton").activeSelf);
		Run("wait 0.2");
		Assert.Equal("0", Find<Text>("ContinueCount").text);
		string log = Run("click ContinueBackButton", "wait 0.2");
		Assert.Contains("continue : NO", log);
		Assert.Contains("game over.", log);
		Assert.Equal("GameOverPurchase", SceneManager.GetActiveScene().name);
		// The next battle's enemies are not left stopped by the declined continue.
		Run("scene Ready", "wait 1");
		Enter();
		Run("wait 1");
		Assert.True(Dist("Player", "슬라임_1") < 8.5f);
	}

	[Fact]
	public void Continue_SecondDeathIsRefused()
	{
		Enter();
		Run("send Player GetDamage 1000", "wait 0.1", "click ContinueButton", "wait 1.1");
		string log = Run("send Player GetDamage 1000", "wait 0.1");
		Assert.Contains("continue already used.", log);
		Assert.False(Game.FindObject("CanvasContinue").activeSelf);
		Assert.Equal("Battle", SceneManager.GetActiveScene().name);
		log = Run("wait 1.5");
		Assert.Contains("game over.", log);
		Assert.Equal("GameOverPurchase", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TimeAttack_CountsDownBlinksInTheLast10sAndPenalisesWhenOut()
	{
		csSingleton<CurrentData>.instance.curStat_totalleftTimeLimit = 12f;
		Enter();
		ClearWave();
		Text clock = Find<Text>("TimeText");
		Assert.Equal("00:09", clock.text);
		Assert.True(Game.FindObject("ClockImage").activeSelf && Game.FindObject("HighScore").activeSelf);
		bool shown = false, hidden = false;
		for (int i = 0; i < 20; i++)
		{
			Game.Step();
			if (clock.enabled) shown = true; else hidden = true;
		}
		Assert.True(shown && hidden);
		Run("wait 7.4");
		Assert.Equal("0", clock.text);
		Assert.True(clock.enabled);
		// Every frame past the limit takes 10 % of the hero's max HP (250).
		csCharStats hero = Stats("Player");
		int hp = hero.m_curHp;
		Game.Step();
		Assert.Equal(hp - 25, hero.m_curHp);
	}

	[Fact]
	public void TimeAttack_PickedTickHealItemHealsEvery3s()
	{
		Enter();
		ClearWave();
		// A boss drops 3 items of 1_2_3 for sure; kill bosses until a tick-heal item lies there.
		Vector3 spot = new Vector3(0, 0, -1.5f);
		for (int i = 0; i < 12 && Count("pfDrop_TickHeal(Clone)", spot) == 0; i++)
		{
			string name = Spawn("오우거 0 -1.5 boss");
			Run("wait 0.1", "send " + name + " GetDamage 1000");
		}
		int tick = 2 * Count("pfDrop_TickHeal(Clone)", spot);
		Assert.True(tick > 0);
		Run("send Player GetDamage 100");
		int hp = Stats("Player").m_curHp;
		Run("axis 0 -1", "wait 1", "axis 0 0");
		Assert.Equal(tick, Stats("Player").m_myTickHeal);
		Assert.Equal(hp + tick, Stats("Player").m_curHp);
		Run("wait 2.6");
		Assert.Equal(hp + 2 * tick, Stats("Player").m_curHp);
	}

	// Kills the wave, waits for the next one and kills it: the stage of the two-timeline operation
	// table is clear.
	void ClearStage()
	{
		SendToEnemies("GetDamage 10003");
		Run("wait 3.1");
		SendToEnemies("GetDamage 10003");
	}

	[Fact]
	public void TimeBest_ShowsTheRecordOfTheDifficulty_AClearedStageKeepsTheLowerTime()
	{
		// Difficulty 0 shows no record: the label stays.
		Assert.Equal("--:--", Find<Text>("BestTime").text);
		CurrentData cd = csSingleton<CurrentData>.instance;
		cd.m_curDifficult = 1;
		PlayerPrefs.SetFloat("SR_TIME_RECORD_DIFF_1", 125.7f);
		Enter();
		Assert.Equal("02:05", Find<Text>("HighScore").text);
		ClearStage();
		float first = cd.spentSumDeltaTime;
		Assert.Equal(first, PlayerPrefs.GetFloat("SR_TIME_RECORD_DIFF_1"));
		// A slower clear keeps the record.
		Run("scene Ready", "wait 1");
		Enter();
		Run("wait 1");
		ClearStage();
		Assert.True(cd.spentSumDeltaTime > first);
		Assert.Equal(first, PlayerPrefs.GetFloat("SR_TIME_RECORD_DIFF_1"));
	}

	/// <summary>
	/// The wave manager spawns the operation table's timelines: a cleared wave poses the hero, 3 s
	/// later the next wave comes with its banner, and after the last one the clock and the cages
	/// stop, the pose stays and the stage's time is the difficulty's first record.
	/// </summary>
	[Fact]
	public void Waves_ClearedWavePosesThenNextComes_LastStopsClockAndSavesRecord()
	{
		Enter();
		Transform banner = Game.FindObject("WaveDisplay").transform;
		Assert.Equal("Wave #1", Find<Text>("WaveText").text);
		Assert.InRange(banner.position.x, 98f, 100f);
		Assert.Equal(270f, banner.position.y, 3);
		Run("wait 1.1");
		Assert.Equal(-220f, banner.position.x, 3);

		Animator hero = Find<Animator>("Player");
		SendToEnemies("GetDamage 10003");
		Assert.True(hero.GetBool("victory"));
		Run("wait 2.9");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Run("wait 0.2");
		Assert.True(hero.GetBool("stand") && !hero.GetBool("victory"));
		Assert.Equal("Wave #2", Find<Text>("WaveText").text);
		// The table's second timeline: two skeleton archers and the ogre as a boss, at level 2.
		var wave = new System.Collections.Generic.List<string>();
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			csCharStats st = e.GetComponent<csCharStats>();
			Assert.Equal(2, st.m_level);
			wave.Add(st.m_classname + ((bool)Field(e.GetComponent<csEnemyAI>(), "m_bIsBoss") ? " boss" : ""));
		}
		wave.Sort();
		Assert.Equal(new[] { "오우거 boss", "해골궁수", "해골궁수" }, wave);

		Assert.False(PlayerPrefs.HasKey("SR_TIME_RECORD_DIFF_0"));
		SendToEnemies("GetDamage 10003");
		CurrentData cd = csSingleton<CurrentData>.instance;
		float time = cd.spentSumDeltaTime;
		Assert.Equal(time, PlayerPrefs.GetFloat("SR_TIME_RECORD_DIFF_0"));
		string clock = Find<Text>("TimeText").text;
		Run("wait 32");
		Assert.Equal(time, cd.spentSumDeltaTime);
		Assert.Equal(clock, Find<Text>("TimeText").text);
		Assert.True(hero.GetBool("victory"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		// The first term's cages are gone after their 30 s, and no term brings more.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Sidekick"));
	}

	[Fact]
	public void Victory_ClearedWavePosesHeroAndRescuedSidekick_NextWaveStandsThemUp()
	{
		Enter();
		Run("wait 0.2");
		GameObject cage = GameObject.FindGameObjectWithTag("Sidekick");
		Transform hero = Game.FindObject("Player").transform;
		for (int i = 0; i < 300 && cage.CompareTag("Sidekick"); i++)
		{
			Vector3 d = (cage.transform.position - hero.position).normalized;
			CnControls.CnInputManager.SetAxis("Horizontal", d.x);
			CnControls.CnInputManager.SetAxis("Vertical", d.z);
			Game.Step();
		}
		Run("axis 0 0");
		Assert.Equal("Sidekick_Rescued", cage.tag);
		SendToEnemies("GetDamage 10003");
		Assert.Equal(160f, hero.localEulerAngles.y, 3);
		Assert.True(hero.GetComponent<Animator>().GetBool("victory"));
		Assert.True(cage.GetComponent<Animator>().GetBool("victory"));
		Run("wait 3.1");
		Assert.True(hero.GetComponent<Animator>().GetBool("stand") && !hero.GetComponent<Animator>().GetBool("victory"));
		Assert.True(cage.GetComponent<Animator>().GetBool("stand"));
	}

	[Fact]
	public void Enemy_WalksToHeroStopsInRangeAndStepsAsideWhenTooClose()
	{
		Enter();
		Run("spawn 슬라임 0 5", "wait 1");
		Assert.Equal(3.8f, Dist("Player", "슬라임_4"), 1);
		Assert.Equal("run", Find<csAnimator>("슬라임_4").m_lastAniName);
		Run("wait 2");
		// Stopped at its range (2) to attack.
		Assert.InRange(Dist("Player", "슬라임_4"), 1.9f, 2f);
		Assert.Equal("idle", Find<csAnimator>("슬라임_4").m_lastAniName);
		Assert.Same(Game.FindObject("Player").transform, Find<csEnemyAI>("슬라임_4").GetCurTarget());
		Run("spawn 고블린 0 -0.25", "wait 0.1");
		Assert.NotEqual(0, (int)Field(Find<csEnemyAI>("고블린_5"), "m_evade"));
		Run("wait 1");
		Assert.True(Dist("Player", "고블린_5") > 0.3f);
	}

	[Fact]
	public void Enemy_KnockUpTotemPullFleeAndTaunt()
	{
		Enter();
		Run("spawn 슬라임 6 0", "spawn 슬라임 0 -6", "wait 0.1");
		Transform a = Game.FindObject("슬라임_4").transform, b = Game.FindObject("슬라임_5").transform;
		// Totem pull (to the origin): 1 unit/s for 0.75 s with the agent off.
		float x = a.position.x;
		Run("send 슬라임_4 ComeHere_Lightning", "wait 0.5");
		Assert.Equal(x - 0.5f, a.position.x, 2);
		Assert.False(a.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
		// Knock-up: off the ground, back on it 0.5 s later with Y locked again.
		Run("send 슬라임_5 SetMorningJump", "wait 0.2");
		Assert.True(b.position.y > 0f);
		Run("wait 0.4");
		Assert.Equal(0f, b.position.y);
		Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY, b.GetComponent<Rigidbody>().constraints);
		// Taunt: a decoy wears the sidekick tag, and a new enemy nearer to it than to the hero goes
		// for it.
		Run("send 슬라임_5 SetFakeTauntTarget", "spawn 고블린 0 -8", "wait 0.1");
		Assert.Same(b.gameObject, Field(Find<csEnemyAI>("고블린_6"), "m_targetToMove"));
		// Flee: runs off and is gone a second later.
		Run("send 슬라임_4 RunFools", "wait 0.9");
		Assert.Equal(4f, a.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
		Run("wait 0.2");
		Assert.True(a == null);
	}

	[Fact]
	public void Boss_TurnsAngryAndImmuneWhenSkillReady_RefusesStatusEffects_FiresSkill()
	{
		Enter();
		ClearWave();
		string name = Spawn("오우거 0 2 boss");
		Run("wait 0.1");
		csEnemyAI boss = Find<csEnemyAI>(name);
		// It must outlive the hero's attacks for the whole test.
		Stats(name).m_curHp = Stats(name).m_maxHp = 100000;
		// Not immune yet: a curse hold stuns it.
		Assert.True(boss.OnStatusEffects("wizard01", 0.5f));
		Assert.False((bool)Field(boss, "m_bCanAttack"));
		// Skill cooldown 10 s (difficulty 0).
		Run("wait 10");
		Assert.True((bool)Field(boss, "m_bAngryBoss"));
		Assert.True(boss.transform.Find("ImmuneEffect").gameObject.activeSelf);
		Assert.False(boss.OnStatusEffects("wizard01", 1f));
		Assert.NotNull(GameObject.Find("boss_immune_effect(Clone)"));
		Assert.True((bool)Field(boss, "m_bCanAttack"));
		// Held angry (enemies stop while the hero waits for a continue): immunity ends 5 s after
		// the anger began, and its effect goes with it; a later stun is cleared while angry.
		csSingleton<CurrentData>.instance.m_bEnemyStop = true;
		Run("wait 5.1");
		Assert.False(boss.transform.Find("ImmuneEffect").gameObject.activeSelf);
		Assert.True(boss.OnStatusEffects("wizard01", 3f));
		Run("wait 0.1");
		Assert.True((bool)Field(boss, "m_bCanAttack"));
		csSingleton<CurrentData>.instance.m_bEnemyStop = false;
		string log = Run("wait 1");
		Assert.Contains("보스스킬 뻥튀기 :1", log);
		Assert.False((bool)Field(boss, "m_bAngryBoss"));
		Assert.InRange(Stats(name).m_bossCurSkillCooltime, 9f, 10f);
	}

	[Fact]
	public void Rule_HeroSightIsHalfTheConeEitherSide()
	{
		Enter();
		// The warrior's cone is 120: 70 degrees off its facing is out, 50 is in.
		Run("spawn 슬라임 1.879 0.684", "wait 0.3");
		Assert.Null(Find<csPlayerAI>("Player").GetCurTarget());
		Run("spawn 슬라임 1.532 1.286", "wait 0.1");
		Assert.Same(Game.FindObject("슬라임_5").transform, Find<csPlayerAI>("Player").GetCurTarget());
	}
}
