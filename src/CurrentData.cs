using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's running game data: gold (kept in PlayerPrefs), the global stat bonuses, the hero
/// list of the ring, the sidekick enchant amounts, the battle's clock and the items picked up in
/// the current battle.
/// </summary>
public class CurrentData : csSingleton<CurrentData>
{
	/// <summary>
	/// One hero of the ring, in the order of the hero buy table.
	/// </summary>
	public class CharInfo
	{
		public string className;
		public int level = 1;
		// The hero the player plays; every other hero can turn up as a caged sidekick.
		public bool isMain;
	}

	private const string GOLD_KEY = "SR_GOLD";

	// Store codes of the two extra formation slots (SRPG_StaticClass.IsBuyThisProduct matches "5th"
	// and "6th" in them).
	private const string SLOT_5TH_CODE = "sr_sidekick_slot_5th";
	private const string SLOT_6TH_CODE = "sr_sidekick_slot_6th";

	// The ring slot entered first (csCharacterSetter.CreateChar), which is the main hero.
	private const int MAIN_CHAR_INDEX = 5;

	private int m_gold;
	private bool m_bGoldLoaded;

	// Percent bonuses (integer percent) and the hero's tick heal, from enchants or rewards.
	public int globalStat_xpPercent;
	public int globalStat_atkPercent;
	public int globalStat_maxHpPercent;
	public int globalStat_goldPercent;
	public int globalStat_hpTickHeal;

	// Sum of the item tick heals of the live units; csTimeText ticks heals while it is above 0.
	public int isThereSomeTickheal;

	// Bonus per enchant step of a formation slot (csSidekickPosManager multiplies by the steps).
	public int sidekick_modify_hp = 10;
	public int sidekick_modify_atk = 2;
	public int sidekick_modify_angle = 5;
	public float sidekick_modify_spd = 0.1f;
	public float sidekick_modify_atkSpd = 0.05f;

	public int m_curDifficult;
	public float m_selectedCharacterAngle;

	public bool m_bSidekickStop;
	public bool m_bEnemyStop;
	public bool m_ignoreCharacterDamage;
	public bool m_bUseHpBar = true;

	// The last stats shown for a hero (csCharStats.CalcMyNewStats).
	public string last_CharacterHp = string.Empty;
	public string last_CharacterLevel = string.Empty;
	public string last_CharacterDmg = string.Empty;

	// Time-attack clock (csTimeText): time left = limit - spentSumDeltaTime.
	public float spentSumDeltaTime;
	public float spentTimeThisStage;
	public float curStat_totalleftTimeLimit = 300f;

	// Items picked up in this battle (csDropParent adds them); given to every sidekick rescued
	// later in the battle.
	public List<trDropItems.Row> m_pickedItems = new List<trDropItems.Row>();

	private CharInfo[] m_charInfoList;
	private trCharacterBuy m_charInfoSource;

	/// <summary>
	/// The heroes in the order of the hero buy table, built on the first read after the table is
	/// loaded (and again if the table is reloaded). Empty while the table is not loaded.
	/// </summary>
	public CharInfo[] m_charInfo
	{
		get
		{
			trCharacterBuy table = csSingleton<TableManager>.instance.m_charBuyTable;
			if (table == null)
			{
				return new CharInfo[0];
			}

			if (m_charInfoList == null || m_charInfoSource != table)
			{
				m_charInfoSource = table;
				m_charInfoList = new CharInfo[table.NumRows()];
				for (int i = 0; i < m_charInfoList.Length; i++)
				{
					m_charInfoList[i] = new CharInfo();
					m_charInfoList[i].className = table.GetAt(i).클래스;
					m_charInfoList[i].level = 1;
					m_charInfoList[i].isMain = (i == MAIN_CHAR_INDEX);
				}
			}
			return m_charInfoList;
		}
	}

	public int GetGold()
	{
		LoadGold();
		return m_gold;
	}

	/// <summary>
	/// Adds (or with a negative amount spends) gold in memory; SaveGold stores it. kind 0 is
	/// outside the battle (coupon, hero bought), 1 inside it (sidekick rescued with a full
	/// formation).
	/// </summary>
	public void OnGoldChange(int amount, int kind)
	{
		LoadGold();
		m_gold += amount;
		print("gold " + (amount >= 0 ? "+" : "") + amount + " (kind " + kind + ") : " + m_gold);
	}

	/// <summary>
	/// An enemy's kill reward, raised by the gold percent bonus (truncated: 7 with 20 % gives 8).
	/// </summary>
	public void AddMonsterReward(int reward)
	{
		LoadGold();
		m_gold += reward + reward * globalStat_goldPercent / 100;
	}

	/// <summary>
	/// Stores the gold in PlayerPrefs; the text only names the reason in the log.
	/// </summary>
	public void SaveGold(string reason)
	{
		LoadGold();
		PlayerPrefs.SetInt(GOLD_KEY, m_gold);
		if (!string.IsNullOrEmpty(reason))
		{
			print("gold saved (" + reason + ") : " + m_gold);
		}
	}

	private void LoadGold()
	{
		if (m_bGoldLoaded)
			return;
		m_gold = PlayerPrefs.GetInt(GOLD_KEY, 0);
		m_bGoldLoaded = true;
	}

	/// <summary>
	/// Four slots, plus one for each bought slot product, at most six (the formation has six
	/// slot objects).
	/// </summary>
	public int GetCurrentSidekickCapacity()
	{
		int capacity = 4;
		if (SRPG_StaticClass.IsBuyThisProduct(SLOT_5TH_CODE))
			capacity++;
		if (SRPG_StaticClass.IsBuyThisProduct(SLOT_6TH_CODE))
			capacity++;
		return Mathf.Min(capacity, 6);
	}

	/// <summary>
	/// Gives a newly rescued sidekick the effects of every item picked up so far in this battle.
	/// </summary>
	public void ApplyItemEffectToNewSidekick(GameObject newSidekick)
	{
		csCharStats stats = newSidekick.GetComponent<csCharStats>();
		if (!stats)
			return;

		for (int i = 0; i < m_pickedItems.Count; i++)
		{
			trDropItems.Row row = m_pickedItems[i];
			stats.AddorRemoveItemEffect(row.category, row.target, int.Parse(row.value1));
		}
	}

	/// <summary>
	/// Every scene change stores the gold, so what a battle earned is kept. A battle scene starts
	/// with no picked-up items and a fresh stage clock; the time-attack sum restarts too unless
	/// the previous scene was a battle as well.
	/// </summary>
	protected override void OnActiveSceneChanged(Scene s1, Scene s2)
	{
		if (m_bGoldLoaded)
		{
			SaveGold(string.Empty);
		}

		if (s2.name != null && s2.name.Contains("Battle"))
		{
			m_pickedItems.Clear();
			// The tick-heal total came from those items on units of the last battle.
			isThereSomeTickheal = 0;
			// A declined continue (csGameSceneManager.TryContinue) leaves the enemies stopped.
			m_bEnemyStop = false;
			spentTimeThisStage = 0;
			if (s1.name == null || !s1.name.Contains("Battle"))
			{
				spentSumDeltaTime = 0;
			}
		}
	}
}
