/*
 * Each test drives the scene through Run's commands (click, send, spawn, type, wait, scene), then
 * reads csCharStats, CurrentData, PlayerPrefs and ReportData directly; CurrentData's percents are
 * set before StartBattle so the hero is built with them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hero and enemy stats, coupons, and the rules they rest on: the CSV parser, GetDamage's marker
/// codes, AddExp, the Player-only percent bonuses and kill gold.
/// The main hero is 워리어 (ring slot 5): level 1 is 250 HP, 25 attack, 10 exp to level.
/// Wave 1 brings 슬라임_1, 슬라임_2 (60 HP, 10 gold, 5 exp) and 고블린_3 (90 HP, 15 gold, 8 exp).
/// </summary>
public class CoreTests : GameTest
{
	static CurrentData Data => csSingleton<CurrentData>.instance;

	static csCharStats Stats(string name) => Find<csCharStats>(name);

	/// <summary>
	/// A tenth of a second is enough for wave 1's three enemies to exist, so tests can send to
	/// 슬라임_1 and 고블린_3 at once.
	/// </summary>
	void StartBattle() => Run("click StartButton", "wait 0.1");

	// ---------------------------------------------------------------- stats and coupons

	[Fact]
	public void HeroStats_KillsLevelUp_ItemsAndPercents_DebugPanelPrintsThem()
	{
		Data.globalStat_atkPercent = 10;
		Data.globalStat_maxHpPercent = 20;
		StartBattle();
		csCharStats hero = Stats("Player");
		Assert.Equal(27, hero.m_dmg);        // 25 + 25*10/100
		Assert.Equal(300, hero.m_maxHp);     // 250 + 50

		// Kills give 5 + 8 = 13 exp > 10: level 2 (260 HP, 27 attack, 20 exp) and its effect.
		Run("send 슬라임_1 GetDamage 10003", "send 고블린_3 GetDamage 10003", "wait 0.1");
		Assert.Equal(2, hero.m_level);
		Assert.Equal(13, hero.m_curExp);
		Assert.Equal(20, hero.m_myExp);
		Assert.NotNull(hero.transform.Find("LvUpEffect(Clone)"));

		// Item effects add flat amounts to the level's base, and the final values apply the
		// percent to the sum; 32 at 10 % is 3.2, which counts as 3.
		hero.AddorRemoveItemEffect("atk", "all", 5);
		hero.AddorRemoveItemEffect("maxHp", "all", 30);
		// The panel must be active and refreshed through UpdateData before its text is read.
		string shown = Run("activate DebugData", "send DebugData UpdateData", "show DebugData");
		Assert.Contains("주인공의 현재 레벨 : 2\n\n기본공격력 : 27\n장비공격력 : 5\n\n", shown);
		Assert.Contains("공격력 계수 : 10\nmaxHP 계수 : 20\n", shown);
		Assert.Contains("최종 공격력 : 35\n최종 max체력 : 348\n", shown);   // 32 + 3, 290 + 58
	}

	[Fact]
	public void EnemyStats_ScaledByTheDifficultysBossRulerRow()
	{
		Data.m_curDifficult = 2;   // boss HP x2, attack x1.5, skill 1.5 / 8 s; others HP x1.5, attack x1.2
		StartBattle();
		// Spawned enemies are numbered after the wave's three, so these become 해골궁수_4 and 오우거_5.
		Run("spawn 해골궁수 5 5", "spawn 오우거 -5 5 boss");

		csCharStats slime = Stats("슬라임_1"), archer = Stats("해골궁수_4"), boss = Stats("오우거_5");
		// Wave enemies are scaled too: 슬라임's 60 HP at x1.5 is 90.
		Assert.Equal(new[] { 90, 90, 9 }, new[] { slime.m_maxHp, slime.m_curHp, slime.m_dmg });
		Assert.Equal(new[] { 105, 7, 20, 10, 3 }, new[] { archer.m_maxHp, archer.m_dmg, archer.m_reward, archer.m_myExp, archer.m_attackStyleValue });
		Assert.Equal(1, archer.m_monsterRank);
		Assert.Equal(new[] { 800, 800, 22, 3 }, new[] { boss.m_maxHp, boss.m_curHp, boss.m_dmg, boss.m_monsterRank });
		Assert.Equal(1.5f, boss.m_bossSkillDmgFactor);
		Assert.Equal(8f, boss.m_bossSkillCooltime);
		Assert.Equal("Boss_Skill_Bullet", boss.m_bossSkill_prefabName);
		// A non-boss keeps a skill factor of 1.
		Assert.Equal(1f, archer.m_bossSkillDmgFactor);
	}

	[Fact]
	public void Coupons_OnceEach_UsedOrUnknownSaySo_ResetButtonAndFlag()
	{
		Text result = Find<Text>("CouponResult");
		Run("type CouponInput WELCOME5000");
		Assert.Equal("쿠폰 입력 성공! 5000골드 지급!", result.text);
		Assert.Equal(5000, Data.GetGold());
		PlayerPrefs.Reload();
		// The gold and each used code live in PlayerPrefs, the code's flag under the prefix
		// followed by the code.
		Assert.Equal(5000, PlayerPrefs.GetInt("SR_GOLD"));
		Assert.Equal(1, PlayerPrefs.GetInt("SR_COUPONWELCOME5000"));

		Run("type CouponInput WELCOME5000");
		Assert.Equal("이미 사용된 쿠폰입니다.", result.text);
		// Each code is used once on its own: a second code still pays, taking 5000 to 10000.
		Run("type CouponInput GIFT5000");
		Assert.Equal(10000, Data.GetGold());
		Run("type CouponInput NOPE");
		Assert.Equal("쿠폰 입력 실패! 다시 정확히 입력해봐요..", result.text);
		Assert.False(Game.FindObject("CouponResetButton").activeSelf);
		// "reset" is no coupon: it shows the reset button but still reports failure and gives no
		// gold.
		Run("type CouponInput reset");
		Assert.True(Game.FindObject("CouponResetButton").activeSelf);
		Assert.Equal("쿠폰 입력 실패! 다시 정확히 입력해봐요..", result.text);
		Assert.Equal(10000, Data.GetGold());

		// The scene's inspector flag, set before its Start, clears the used codes.
		Run("scene Ready");
		// Set right after the scene loads, before the wait lets its Start run.
		Find<csCouponManager>("CouponPanel").쿠폰초기화 = true;
		Assert.Contains("쿠폰 초기화 완료.", Run("wait 0.1"));
		Assert.False(PlayerPrefs.HasKey("SR_COUPONWELCOME5000"));
		Run("type CouponInput WELCOME5000");
		Assert.Equal("쿠폰 입력 성공! 5000골드 지급!", Find<Text>("CouponResult").text);
		Assert.Equal(15000, Data.GetGold());
	}

	// ---------------------------------------------------------------- rules

	[Fact]
	public void CsvParser_QuotesCrlfAndNoEmptyTrailingRow()
	{
		// A quoted field keeps its comma and line break and turns doubled quotes into one; a
		// trailing comma gives an empty last field, and the blank line and the final newline add
		// no row.
		string[][] rows = CsvParser2.Parse("a,\"b,\"\"c\"\"\r\nd\",\r\n\r\n1,2\n");
		Assert.Equal(2, rows.Length);
		Assert.Equal(new[] { "a", "b,\"c\"\r\nd", "" }, rows[0]);
		Assert.Equal(new[] { "1", "2" }, rows[1]);
		// Single throws unless exactly one row comes back.
		Assert.Equal(new[] { "x" }, CsvParser2.Parse("x\r\n").Single());
		Assert.Empty(CsvParser2.Parse(""));
	}

	[Fact]
	public void GetDamage_MarkerCodes()
	{
		StartBattle();
		csCharStats hero = Stats("Player");
		Run("send Player GetDamage 10001");
		Assert.Equal(188, hero.m_curHp);     // 25 % of 250 = 62
		Run("send Player GetDamage 10002");
		Assert.Equal(163, hero.m_curHp);     // 10 % = 25
		Data.globalStat_hpTickHeal = 7;
		// 10004 heals by the tick-heal stat instead of damaging: 163 + 7 = 170.
		Run("send Player GetDamage 10004");
		Assert.Equal(170, hero.m_curHp);
		Run("send Player GetDamage -1000");  // a healer's heal stops at max
		Assert.Equal(250, hero.m_curHp);
		int dealt = csSingleton<ReportData>.instance.m_deal["워리어"];
		// The heal counts its full -1000 although only 80 HP (170 to 250) was restored.
		Assert.Equal(62 + 25 - 7 - 1000, dealt);
		Run("send Player GetDamage 10004");  // full HP: returns before reporting
		Assert.Equal(dealt, csSingleton<ReportData>.instance.m_deal["워리어"]);

		csCharStats goblin = Stats("고블린_3");
		// 10003 kills outright: HP drops to 0 and the tag is cleared.
		Run("send 슬라임_1 GetDamage 10003");
		Assert.Equal(0, Stats("슬라임_1").m_curHp);
		Assert.Equal("Untagged", Stats("슬라임_1").tag);

		// Ignore-damage: only 20001 lands; it kills and the enemy drops its gold.
		Data.m_ignoreCharacterDamage = true;
		// With the flag on, both 10001 and 10003 do nothing.
		Run("send Player GetDamage 10001", "send 고블린_3 GetDamage 10003");
		Assert.Equal(250, hero.m_curHp);
		Assert.Equal(90, goblin.m_curHp);
		Run("send 고블린_3 GetDamage 20001");
		Assert.Equal(0, goblin.m_curHp);
		Assert.Equal("Untagged", goblin.tag);
		Assert.NotNull(Object.FindObjectOfType<csDropGold>());
	}

	[Fact]
	public void AddExp_StrictThresholdAndTruncatedPercent()
	{
		StartBattle();
		csCharStats hero = Stats("Player");
		Run("send Player AddExp 10");
		Assert.Equal(1, hero.m_level);       // 10 is not above 10
		Data.globalStat_xpPercent = 50;
		Run("send Player AddExp 9");         // 9 + 4 (4.5 truncated)
		// Exp is not reset on levelling: the total 23 stays.
		Assert.Equal(23, hero.m_curExp);
		Assert.Equal(2, hero.m_level);
		// Level 2's row gives 260 with no HP percent set.
		Assert.Equal(260, hero.m_maxHp);
	}

	[Fact]
	public void PercentBonuses_ApplyToThePlayerOnly()
	{
		Data.globalStat_atkPercent = 10;
		Data.globalStat_maxHpPercent = 10;
		StartBattle();
		// 250 plus 10 % is 275.
		Assert.Equal(275, Stats("Player").m_maxHp);
		Run("wait 1.1");   // the first caged sidekicks
		GameObject[] sidekicks = GameObject.FindGameObjectsWithTag("Sidekick");
		Assert.NotEmpty(sidekicks);
		foreach (GameObject s in sidekicks)
		{
			csCharStats st = s.GetComponent<csCharStats>();
			// Sidekicks match their class's raw level 1 row, so the percents never reach them,
			// while item effects still add to them.
			trPlayersStat.Row row = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(st.m_classname).Find(x => x.레벨 == "1");
			Assert.Equal(int.Parse(row.공격력), st.m_dmg);
			Assert.Equal(int.Parse(row.체력), st.m_maxHp);
			st.AddorRemoveItemEffect("atk", "all", 5);
			Assert.Equal(int.Parse(row.공격력) + 5, st.m_dmg);
		}
	}

	[Fact]
	public void KillGold_RaisedByGoldPercent_SavedOnSceneChange()
	{
		Data.globalStat_goldPercent = 15;
		StartBattle();
		Run("send 슬라임_1 GetDamage 10003", "send 고블린_3 GetDamage 10003");
		Assert.Equal(11 + 17, Data.GetGold());   // 10 + 1 (1.5), 15 + 2 (2.25)
		Run("scene Ready");
		// The scene change saved the gold, so the stored value is the same 28.
		PlayerPrefs.Reload();
		Assert.Equal(28, PlayerPrefs.GetInt("SR_GOLD"));
	}
}
