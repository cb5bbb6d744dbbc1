/*
 * Holds the game's data tables as singleton fields, loading each one at most once. Seven loaders
 * read a TextAsset from a fixed Resources path, and three take an asset from the caller. A loader
 * does nothing when its field is already set, so later calls keep the first table. OnDestroy drops
 * every table reference, so the next load rebuilds it.
 */
using UnityEngine;

public class TableManager : csSingleton<TableManager>
{
	public trPlayersStat m_playerStat;

	public trEnemyStat m_enemyStat;

	public trOperationWave m_operation;

	public trStageInfo m_stageInfo;

	public trProductList m_productData;

	public trDropItems m_dropItems;

	public trDropItemTable m_dropItemTable;

	public trMissionObjectTable m_missionObjectTable;

	public trCharacterBuy m_charBuyTable;

	public trBossRuler m_bossRuler;

	public void LoadTable_BossRuler()
	{
		// Resources.Load runs before the null check, so the asset is loaded even when the table
		// already exists.
		TextAsset ta = (TextAsset)Resources.Load("Tables/난이도에따른보스의변화");
		if (m_bossRuler == null)
		{
			m_bossRuler = new trBossRuler();
			m_bossRuler.Load(ta);
		}
	}

	public void LoadTable_CharacterBuy()
	{
		TextAsset ta = (TextAsset)Resources.Load("Tables/캐릭터정의_판매용_골드용");
		if (m_charBuyTable == null)
		{
			m_charBuyTable = new trCharacterBuy();
			m_charBuyTable.Load(ta);
		}
	}

	public void LoadTable_MissionObject()
	{
		TextAsset ta = (TextAsset)Resources.Load("Tables/미션오브젝트정의");
		if (m_missionObjectTable == null)
		{
			m_missionObjectTable = new trMissionObjectTable();
			m_missionObjectTable.Load(ta);
		}
	}

	public void LoadTable_DropItems()
	{
		TextAsset ta = (TextAsset)Resources.Load("Tables/드랍아이템");
		if (m_dropItems == null)
		{
			m_dropItems = new trDropItems();
			m_dropItems.Load(ta);
		}
	}

	public void LoadTable_DropItemTable()
	{
		TextAsset ta = (TextAsset)Resources.Load("Tables/드랍아이템테이블");
		if (m_dropItemTable == null)
		{
			m_dropItemTable = new trDropItemTable();
			m_dropItemTable.Load(ta);
		}
	}

	public void LoadTable_ProductList()
	{
		TextAsset ta = (TextAsset)Resources.Load("Tables/상품구성_test");
		if (m_productData == null)
		{
			m_productData = new trProductList();
			m_productData.Load(ta);
		}
	}

	public void LoadTable_StageInfo()
	{
		TextAsset ta = (TextAsset)Resources.Load("Tables/스테이지구성");
		if (m_stageInfo == null)
		{
			m_stageInfo = new trStageInfo();
			m_stageInfo.Load(ta);
		}
	}

	/// <summary>
	/// The caller supplies the asset, which is ignored if a table is already loaded.
	/// </summary>
	public void LoadTable_OperationWave(TextAsset ta)
	{
		if (m_operation == null)
		{
			m_operation = new trOperationWave();
			m_operation.Load(ta);
		}
	}

	/// <summary>
	/// SidekickManager.GenSidekick reads m_playerStat, so this must be loaded before sidekicks
	/// spawn.
	/// </summary>
	public void LoadTable_Players(TextAsset ta)
	{
		if (m_playerStat == null)
		{
			m_playerStat = new trPlayersStat();
			m_playerStat.Load(ta);
		}
	}

	public void LoadTable_Enemies(TextAsset ta)
	{
		if (m_enemyStat == null)
		{
			m_enemyStat = new trEnemyStat();
			m_enemyStat.Load(ta);
		}
	}

	/// <summary>
	/// References are cleared before base teardown.
	/// </summary>
	protected override void OnDestroy()
	{
		m_operation = null;
		m_playerStat = null;
		m_enemyStat = null;
		m_stageInfo = null;
		m_productData = null;
		m_dropItems = null;
		m_dropItemTable = null;
		m_missionObjectTable = null;
		m_charBuyTable = null;
		m_bossRuler = null;
		base.OnDestroy();
	}
}
