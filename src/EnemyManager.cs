using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wave manager (tag EnemyManager, Battle scene). A wave is one Timeline of the operation table:
/// each row puts GenBundle enemies of class GenIndex into EnemyArmy. The dying enemies report their
/// kills here; when none is left the heroes pose, and 3 s later the next wave comes. After the last
/// wave the stage is clear: the clock and the cages stop and the time is kept as the record.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	public GameObject m_waveDisplay;
	public GameObject m_timeText;

	[SerializeField]
	private int m_wave = 0;
	[SerializeField]
	private int m_killCount = 0;
	[SerializeField]
	private int m_bossKillCount = 0;

	private void Start()
	{
		NextWave();
	}

	/// <summary>
	/// The dying enemy has untagged itself, so the wave is cleared when no Enemy is left.
	/// </summary>
	private void IncreaseKillCount( bool bBoss )
	{
		m_killCount++;
		if( bBoss )
			m_bossKillCount++;
		print("kill : " + m_killCount + " boss : " + m_bossKillCount);

		if( GameObject.FindGameObjectsWithTag("Enemy").Length > 0 )
			return;

		SendToPlayer("VictoryAnimation", true);
		if( csSingleton<TableManager>.instance.m_operation.FindAll_Timeline((m_wave + 1).ToString()).Count > 0 )
			Invoke("NextWave", 3f);
		else
			StageClear();
	}

	private void NextWave()
	{
		if( m_wave > 0 )
			SendToPlayer("VictoryAnimation", false);
		m_wave++;

		TableManager tm = csSingleton<TableManager>.instance;
		int spawned = 0;
		foreach( trOperationWave.Row row in tm.m_operation.FindAll_Timeline(m_wave.ToString()) )
		{
			trEnemyStat.Row enemy = tm.m_enemyStat.Find_ClassIndex(row.GenIndex);
			if( enemy == null )
				continue;
			int count = int.TryParse(row.GenBundle, out int c) ? c : 1;
			for( int i = 0; i < count; i++, spawned++ )
			{
				float angle = spawned * 40f * Mathf.Deg2Rad;
				SpawnEnemy(enemy.className, new Vector3(Mathf.Sin(angle) * 9f, 0, Mathf.Cos(angle) * 9f), row.GenType == "Boss");
			}
		}
		if( m_waveDisplay )
			m_waveDisplay.SendMessage("ShowWave", m_wave);
	}

	private void StageClear()
	{
		print("stage clear : " + m_wave);
		if( m_timeText )
			m_timeText.SendMessage("StopUpdate");
		csSingleton<SidekickManager>.instance.OnStopMakeSidekick();

		CurrentData cd = csSingleton<CurrentData>.instance;
		string key = "SR_TIME_RECORD_DIFF_" + cd.m_curDifficult.ToString();
		if( !PlayerPrefs.HasKey(key) || PlayerPrefs.GetFloat(key) > cd.spentSumDeltaTime )
			PlayerPrefs.SetFloat(key, cd.spentSumDeltaTime);
	}

	private void SendToPlayer( string message, bool bOn )
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if( player )
			player.SendMessage(message, bOn);
	}

	/// <summary>
	/// One enemy of the class into EnemyArmy at pos, with its stats for the wave's level and, for a
	/// boss or when HP bars are on, an HP bar.
	/// </summary>
	public GameObject SpawnEnemy( string className, Vector3 pos, bool bBoss )
	{
		trEnemyStat.Row row = csSingleton<TableManager>.instance.m_enemyStat.Find_className(className);
		if( row == null )
			throw new System.ArgumentException("no enemy class " + className);
		GameObject army = GameObject.FindGameObjectWithTag("EnemyArmy");

		GameObject enemy = Instantiate(Resources.Load("Prefabs/Enemies/" + row.겉모습프리팹) as GameObject);
		enemy.tag = "Enemy";
		enemy.transform.SetParent(army.transform);
		enemy.transform.position = pos;
		enemy.transform.eulerAngles = new Vector3(0, 180f, 0);
		enemy.GetComponent<csCharStats>().InitStats_Enemy(className, m_wave, "addAtkBoundary", bBoss);
		csEnemyAI ai = enemy.GetComponent<csEnemyAI>();
		ai.InitEnemy(bBoss);
		if( bBoss || csSingleton<CurrentData>.instance.m_bUseHpBar )
		{
			GameObject bar = Instantiate(Resources.Load("Prefabs/UIpf_HPbar") as GameObject);
			bar.transform.SetParent(GameObject.FindGameObjectWithTag("WorldSpaceUICamera").transform);
			ai.SetNameAndHpBar(className + "_" + army.transform.childCount, bar);
		}
		return enemy;
	}
}
