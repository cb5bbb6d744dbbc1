using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Sidekicks, max-level skills and the small parts, played through the start's commands.
/// </summary>
public class SidekickSkillTests : GameTest
{
	static GameObject[] Cages() => GameObject.FindGameObjectsWithTag("Sidekick");

	static csSidekickPosManager Formation() => Find<csSidekickPosManager>("SidekickPosManager");

	static csCharStats Stats(GameObject go) => go.GetComponent<csCharStats>();

	/// <summary>
	/// Steers the hero with the joystick towards the target until done() (at most 20 s).
	/// </summary>
	void Walk(Func<Vector3> target, Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
		{
			Vector3 d = target() - Game.FindObject("Player").transform.position;
			d.y = 0;
			d.Normalize();
			Run(string.Format(CultureInfo.InvariantCulture, "axis {0} {1}", d.x, d.z));
			Game.Step();
		}
		Run("axis 0 0");
		Assert.True(done(), "the hero did not get there");
		Game.Step();
	}

	/// <summary>
	/// Walks the hero onto the cage until its touch has rescued it (or, with a full formation,
	/// removed it).
	/// </summary>
	void Rescue(GameObject cage)
	{
		Walk(() => cage.transform.position, () => cage == null || !cage.CompareTag("Sidekick"));
	}

	/// <summary>
	/// Enters the battle and makes the first wave flee (as a skill would): no enemy hurts the
	/// sidekicks, and with no kill reported no next wave comes.
	/// </summary>
	void StartBattle()
	{
		Run("click StartButton", "wait 0.1");
		SendToEnemies("RunFools");
		Run("wait 1.1");
	}

	/// <summary>
	/// Runs frames until the next term's cages are there.
	/// </summary>
	GameObject[] NextCages()
	{
		// Back to the centre, away from the cage spots.
		Walk(() => Vector3.zero, () => Game.FindObject("Player").transform.position.magnitude < 0.2f);
		for (int i = 0; i < 31 * 30 && Cages().Length == 0; i++) Game.Step();
		return Cages();
	}

	[Fact]
	public void Sidekicks_CagedEachTerm_TouchRescuesIntoSlot_FollowsIt_UnrescuedGoneAfter30s()
	{
		float start = Time.time;
		StartBattle();
		SidekickManager mgr = csSingleton<SidekickManager>.instance;
		GameObject[] cages = Cages();
		Assert.Equal(2, cages.Length);
		Assert.Equal(2, mgr.m_curCount);
		Vector3[] spots = { new Vector3(-6, 0, 6), new Vector3(6, 0, 6), new Vector3(-6, 0, -6), new Vector3(6, 0, -6) };
		foreach (GameObject c in cages)
		{
			Assert.Contains(c.transform.position, spots);
			Assert.True(c.GetComponent<Rigidbody>().isKinematic);
			Assert.Equal("stun", c.GetComponent<csAnimator>().m_lastAniName);
		}
		Assert.NotEqual(cages[0].transform.position, cages[1].transform.position);
		Assert.Null(GameObject.Find("pfSidekickHelper(Clone)"));
		Assert.False(mgr.Heal_Full_OnlyOne());

		GameObject sk = cages[0];
		Rescue(sk);
		Assert.Equal("sidekick (rescued)", sk.name);
		Assert.Equal("Sidekick_Rescued", sk.tag);
		Assert.False(sk.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(new[] { true, false, false, false }, Formation().m_bLoad);
		Assert.Equal(0, sk.GetComponent<csSidekickCtrl>().GetMyIndex());
		Assert.Same(sk, mgr.GetListSidekick()[0]);
		Assert.Equal(1, mgr.m_curCount);
		Assert.Equal(1, PlayerPrefs.GetInt("SR_COUNT_SIDEKICK_RESCUE"));
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_SIDEKICK_FIRST" }, csSingleton<GPGSMng>.instance.m_reportedAchievements);
		Assert.NotNull(GameObject.Find("pfPrisonBreak(Clone)"));
		Assert.Equal(Stats(sk).m_classname, sk.GetComponent<csMaxLvSkill>().m_className);

		// It keeps to slot 1 as the hero walks on, past the other cage's column, till that cage is
		// off screen (13.5 behind it).
		GameObject other = cages[1];
		Vector3 off = other.transform.position + new Vector3(other.transform.position.x > 0 ? -6 : 6, 0, 13.5f);
		Walk(() => off, () => (Game.FindObject("Player").transform.position - off).magnitude < 0.2f);
		Run("wait 1.5");
		Transform slot = Formation().transform.GetChild(0);
		Transform hero = Game.FindObject("Player").transform;
		Assert.Equal(2.12f, (slot.position - hero.position).magnitude, 2);
		Assert.True((sk.transform.position - slot.position).magnitude < 1f, "sidekick at " + sk.transform.position + ", slot at " + slot.position);
		Assert.NotNull(GameObject.Find("pfSidekickHelper(Clone)"));

		// The other cage is gone 30 s after it came; the next term has brought two more.
		Run("wait " + (start + 32f - Time.time).ToString(CultureInfo.InvariantCulture));
		Assert.True(other == null, "the unrescued cage is still there");
		Assert.Equal(2, Cages().Length);
	}

	[Fact]
	public void Sidekicks_FullFormationPays250Gold_DeadOneFreesItsSlot()
	{
		StartBattle();
		SidekickManager mgr = csSingleton<SidekickManager>.instance;
		for (int term = 0; term < 2; term++)
			foreach (GameObject c in NextCages()) Rescue(c);
		Assert.Equal(new[] { true, true, true, true }, Formation().m_bLoad);
		Assert.Equal(4, mgr.GetSurvivedSidekickCount());

		// A dead sidekick leaves its slot and the manager's list.
		GameObject dead = Game.FindObject("sidekick (rescued)");
		int slot = dead.GetComponent<csSidekickCtrl>().GetMyIndex();
		Run("send \"sidekick (rescued)\" GetDamage 10003");
		Assert.False(Formation().m_bLoad[slot]);
		Assert.Null(mgr.GetListSidekick()[slot]);
		Assert.Equal(3, mgr.GetSurvivedSidekickCount());

		// The next rescue takes that slot; the one after finds the formation full.
		GameObject[] cages = NextCages();
		Rescue(cages[0]);
		Assert.Equal(slot, cages[0].GetComponent<csSidekickCtrl>().GetMyIndex());
		Assert.Same(cages[0], mgr.GetListSidekick()[slot]);
		int gold = csSingleton<CurrentData>.instance.GetGold();
		int from = Log.GetStringBuilder().Length;
		Rescue(cages[1]);
		string log = Log.ToString().Substring(from);
		Assert.True(cages[1] == null, "the sidekick of a full formation is still there");
		Assert.Equal(gold + 250, csSingleton<CurrentData>.instance.GetGold());
		Assert.Contains("cannot load. 자리꽉참.", log);
		Assert.Equal(4, mgr.GetSurvivedSidekickCount());
		Assert.Equal(0, mgr.m_curCount);
		Assert.Equal(5, PlayerPrefs.GetInt("SR_COUNT_SIDEKICK_RESCUE"));
	}

	/// <summary>
	/// The formation editor with a fifth bought slot: formations 1 and 2 in use with their own
	/// steps, the others off; the battle's formation change moves between the two, re-applying the
	/// steps per slot, and skips 3 and 4; the healer hero heals a hurt sidekick.
	/// </summary>
	[Fact]
	public void Formations_EditorKeepsSeveralInUse_BattleSwitchesBetweenThemWithTheirSteps()
	{
		SRPG_StaticClass.m_buyTest_5th = true;
		// On a device whose numbers read "1,5": the saved layout and the tables still read right.
		CultureInfo device = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		device.NumberFormat.NumberDecimalSeparator = ",";
		device.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = device;
		Run("click NoAdButton", "wait 0.2");
		Assert.True(Find<UnityEngine.UI.Toggle>("Formation1").isOn);
		Assert.True(Active("Formation2_no"));
		Assert.True(Active("Slot5"));
		Assert.False(Active("Slot6"));
		Assert.Contains("formation 1 slot 1 HP : 1", Run("click Slot1_HP_Plus"));

		// Formation 2 on as well: the first one on stays shown.
		Run("toggle Formation2");
		Assert.False(Active("Formation2_no"));
		Assert.Equal("1", TextOf("Slot1_HP"));
		// Formation 1 off: formation 2 is shown and edited. +2 HP steps (10 each), +1 ATK (2),
		// +1 ANGLE (5), +1 SPD (0.1), +2 ATKSPD (0.05 each).
		Run("toggle Formation1");
		Assert.True(Active("Formation1_no"));
		Assert.Equal("0", TextOf("Slot1_HP"));
		Run("click Slot1_HP_Plus", "click Slot1_HP_Plus", "click Slot1_ATK_Plus", "click Slot1_ANGLE_Plus", "click Slot1_SPD_Plus",
			"click Slot1_ATKSPD_Plus", "click Slot1_ATKSPD_Plus");
		// None on: the last one shown stays.
		Run("toggle Formation2");
		Assert.Equal("2", TextOf("Slot1_HP"));
		Run("toggle Formation1", "toggle Formation2", "click BackButton", "wait 1");
		Assert.Equal("Ready", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		Run("drag CharacterSetter -320", "wait 1");
		Assert.Equal("힐러", TextOf("CharClass"));
		StartBattle();
		csSidekickPosManager pos = Formation();
		Assert.Equal(new Vector3(-1.5f, 0, -1.5f), pos.transform.GetChild(0).localPosition);
		Assert.Equal(1.5f, Stats(Game.FindObject("Player")).m_atkCooltime);
		Assert.Equal(5, pos.m_bLoad.Length);
		Assert.Equal(5, csSingleton<SidekickManager>.instance.GetListSidekick().Length);
		Run("wait 1");
		Assert.All(pos.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));

		// Formation 1, the first in use, gives its step.
		GameObject sk = NextCages()[0];
		Rescue(sk);
		csCharStats st = Stats(sk);
		Assert.Equal(st.m_ori_maxHp + 10, st.m_maxHp);
		Assert.Equal(st.m_ori_dmg, st.m_dmg);
		Assert.True(pos.GetComponentsInChildren<MeshRenderer>()[4].enabled);

		Run("send Player ChangeSidekickPos");
		Assert.Equal(st.m_ori_maxHp + 20, st.m_maxHp);
		Assert.Equal(st.m_ori_dmg + 2, st.m_dmg);
		Assert.Equal(st.m_ori_range_angle + 5, st.m_range_angle);
		Assert.Equal(st.m_ori_spd + 0.1f, st.m_spd, 4);
		Assert.Equal(st.m_ori_atkCooltime - 0.1f, st.m_atkCooltime, 4);
		Run("send Player ChangeSidekickPos");
		Assert.Equal(st.m_ori_maxHp + 10, st.m_maxHp);
		Assert.Equal(st.m_ori_dmg, st.m_dmg);

		// The healer hero heals the hurt sidekick by its damage.
		Run("send \"sidekick (rescued)\" GetDamage 50");
		int hurt = st.m_curHp;
		for (int i = 0; i < 90 && st.m_curHp == hurt; i++) Game.Step();
		Assert.Equal(hurt + Stats(Game.FindObject("Player")).m_dmg, st.m_curHp);
	}

	/// <summary>
	/// Each class entered on the ring (the four bought ones unlocked by their gold flag) plays its
	/// skill from Start20LvSkill; what it makes is there after the cast and gone 7 s later.
	/// </summary>
	[Fact]
	public void MaxLvSkills_EachClassSkillHappensAndClears()
	{
		foreach (int i in new[] { 3, 4, 8, 9 }) PlayerPrefs.SetInt("SR_GOLD_CHARACTER_" + i, 1);
		var checks = new List<(int dx, string cls, Action<GameObject, bool> on)>
		{
			(-320, "힐러", (p, on) =>
			{
				int hp = Stats(p).m_curHp;
				Run("send Player GetDamage 50");
				Assert.Equal(on ? hp : hp - 50, Stats(p).m_curHp);
				Assert.Equal(on, p.transform.Find("MagicShield(Clone)") != null);
			}),
			(0, "워리어", (p, on) =>
			{
				Assert.Equal(on ? 1.7f : 1.2f, p.transform.localScale.x, 4);
				Assert.Equal(on ? 0.1f : 0.15f, p.GetComponent<CapsuleCollider>().radius, 4);
			}),
			(-260, "기사", (p, on) =>
			{
				GameObject star = GameObject.Find("MorningStar(Clone)");
				Assert.Equal(on, star != null);
				if (on) Assert.Equal(1.237f, (star.transform.position - p.transform.position).magnitude, 2);
			}),
			(-200, "마법사01", (p, on) => Assert.Equal(on, GameObject.Find("Wizard01Skill(Clone)") != null)),
			(-97, "마법사02", (p, on) => Assert.Equal(on, p.transform.Find("IceMage20Lv(Clone)") != null)),
			(200, "마법사03", (p, on) => Assert.Equal(on, GameObject.Find("Skill_Summoned_Dragon(Clone)") != null)),
			(260, "마법사04", (p, on) =>
			{
				// The swarm hits the army once a second, and lasts 8 s.
				Assert.Equal(on, GameObject.Find("MeteorSwarm(Clone)") != null);
				if (!on) Assert.Contains("미티어 데미지", Log.ToString());
			}),
			(97, "도적01", (p, on) =>
			{
				// The next shots at a target throw shurikens.
				if (!on) return;
				bool thrown = false;
				for (int i = 0; i < 150 && !thrown; i++) { Game.Step(); thrown = GameObject.Find("Skill_Rogue01(Clone)") != null; }
				Assert.True(thrown, "no shuriken");
			}),
			(320, "도적02", (p, on) =>
			{
				Assert.Equal(on ? 2 : 0, p.GetComponentsInChildren<csRogueSkill_Mirrors>().Length);
				if (on) Assert.Contains("rogue's mirror 1 : 도적02", Log.ToString());
			}),
			(120, "아처01", (p, on) =>
			{
				Assert.Equal(on ? 0.05f : Stats(p).m_ori_atkCooltime, Stats(p).m_atkCooltime, 4);
				Assert.Equal(on, p.transform.Find("Archer01_20Skill_Effect(Clone)") != null);
			}),
			(-120, "아처02", (p, on) =>
			{
				Assert.Equal(Stats(p).m_ori_spd * (on ? 2 : 1), Stats(p).m_spd, 4);
				Assert.Equal(on, Stats(p).m_bMirror_Archer02Skill);
			}),
		};
		foreach (var c in checks)
		{
			Engine.Reset();
			Game.Boot();
			if (c.dx != 0) Run("drag CharacterSetter " + c.dx, "wait 1");
			Assert.Equal(c.cls, TextOf("CharClass"));
			Run("click StartButton", "wait 1", "send Player Start20LvSkill false", "wait 1.2");
			GameObject hero = Game.FindObject("Player");
			Assert.Equal(c.cls, Stats(hero).m_classname);
			c.on(hero, true);
			Run("wait 7.9");
			c.on(hero, false);
		}

		// A shield on the stunned warrior during its own skill: the stun and the skill still clear.
		Engine.Reset();
		Game.Boot();
		Run("click StartButton", "wait 1", "send Player Start20LvSkill false", "wait 1.2");
		csPlayerAI warrior = Find<csPlayerAI>("Player");
		Assert.True(warrior.OnStatusEffects("wizard01", 1f));
		Run("send Player Effect_MaxLvSkill_Shield", "wait 1.1");
		Assert.True((bool)Field(warrior, "m_bCanAttack"));
		Run("wait 6");
		Assert.Equal(1.2f, warrior.transform.localScale.x, 4);
	}

	/// <summary>
	/// The small parts: the ad manager's log, the bobber's swing, the grid of csTestTransforms (no
	/// scene has these three, so they go on plain objects), csAutoKill on a prefab that has it,
	/// and a dead enemy's soul from the pool, returned to it after its second.
	/// </summary>
	[Fact]
	public void SmallParts_AdLog_Bobber_Grid_AutoKill_SoulBackToPool()
	{
		// The boot starts the ads.
		Assert.Contains("renronex ads Initialize - YOUR_UNITY_ADS_GAME_ID", Log.ToString());

		Transform bob = new GameObject("bob").AddComponent<csBobber>().transform;
		GameObject grid = new GameObject("grid");
		for (int i = 0; i < 12; i++) new GameObject("c" + i).transform.SetParent(grid.transform);
		grid.AddComponent<csTestTransforms>();
		for (int f = 0; f < 20; f++)
		{
			Game.Step();
			Assert.Equal((Mathf.PingPong(Time.time * 100f, 50f) - 25f + 360f) % 360f, bob.localEulerAngles.z, 2);
		}
		// 12 children: two a row.
		for (int i = 0; i < 12; i++)
			Assert.Equal(new Vector3(1 + i % 2, 0, i / 2), grid.transform.GetChild(i).position);

		bool called = false;
		GameObject fx = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Etc/LvUpEffect"));
		fx.SendMessage("SetCallbackBuffDone", (UnityEngine.Events.UnityAction)(() => called = true));
		Game.Wait(1.4f);
		Assert.True(fx != null && !called);
		Game.Wait(0.2f);
		Assert.True(fx == null && called);

		Run("click StartButton", "wait 0.1");
		Transform army = Game.FindObject("EnemyArmy").transform;
		string first = army.GetChild(0).name, second = army.GetChild(1).name;
		Run("send \"" + first + "\" GetDamage 10003", "wait 1");
		GameObject soul = GameObject.Find("pfDieSoul(Clone)");
		Assert.NotNull(soul);
		Run("wait 1");
		Assert.False(soul.activeSelf);
		Run("send \"" + second + "\" GetDamage 10003", "wait 1");
		Assert.Same(soul, GameObject.Find("pfDieSoul(Clone)"));
	}
}
