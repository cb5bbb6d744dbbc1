/*
 * Spawns helper characters into battle on a timer and tracks a fixed set of sidekick slots for
 * healing. InitSidekickIndex must run first: it collects the non-main character indices and
 * subscribes to scene changes. SidekickStart then reads spawn points from the Dummy_Helper object
 * and schedules GenSidekick repeatedly. Each spawn picks a random non-main character, resolves its
 * prefab through TableManager's player table, and places it at a spawn point other than the
 * previous one. The slot array is sized from CurrentData in Start, filled and emptied through
 * AddListSidekick and RemoveListSidekick, and walked by the heal methods; a switch to a scene
 * whose name lacks "Battle" stops spawning and clears it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SidekickManager : csSingleton<SidekickManager>
{
	/// <summary>
	/// Indices into CurrentData.m_charInfo of every non-main character; GenSidekick draws from
	/// these.
	/// </summary>
	public int[] m_sidekickIndexes;

	private Vector3[] m_posList;

	public int m_curCount;

	public float m_makeTerm = 30f;

	public int m_oneTimeMake = 2;

	public int m_maxCount = 10;

	public int m_maxSidekicks = 4;

	private int m_lastGenPosIndex;

	/// <summary>
	/// Fixed-size slot array where a null entry is a free slot; spawned objects are not added here
	/// by GenSidekick.
	/// </summary>
	[SerializeField]
	private GameObject[] m_listSidekick;

	private void Start()
	{
		print("Start sidekick");
		m_maxSidekicks = csSingleton<CurrentData>.instance.GetCurrentSidekickCapacity();
		InitSidekickList();
	}

	public GameObject[] GetListSidekick()
	{
		return m_listSidekick;
	}

	/// <summary>
	/// Takes the first free slot; when every slot is occupied the object is silently not stored.
	/// </summary>
	public void AddListSidekick(GameObject newSidekick)
	{
		for (int i = 0; i < m_listSidekick.Length; i++)
		{
			if (m_listSidekick[i] == null)
			{
				m_listSidekick[i] = newSidekick;
				break;
			}
		}
	}

	public void RemoveListSidekick(GameObject rSidekick)
	{
		for (int i = 0; i < m_listSidekick.Length; i++)
		{
			if (m_listSidekick[i] == rSidekick)
			{
				m_listSidekick[i] = null;
				break;
			}
		}
	}

	public int GetSurvivedSidekickCount()
	{
		int count = 0;
		for (int i = 0; i < m_listSidekick.Length; i++)
		{
			if (m_listSidekick[i] != null)
			{
				count++;
			}
		}
		return count;
	}

	public bool Heal_Full_OnlyOne()
	{
		// The early return guarantees at least one occupied slot, which the retry loop below needs
		// in order to end.
		if (GetSurvivedSidekickCount() == 0)
		{
			return false;
		}
		bool searching = true;
		while (searching)
		{
			// Random draws repeat until one lands on an occupied slot, e.g. with 4 slots and only
			// one filled, each draw succeeds with chance 1 in 4.
			int pick = UnityEngine.Random.Range(0, m_listSidekick.Length);
			for (int i = 0; i < m_listSidekick.Length; i++)
			{
				if (m_listSidekick[i] == null || i != pick)
				{
					continue;
				}
				HealToSidekickIndex(i, -100);
				searching = false;
				break;
			}
		}
		return true;
	}

	public void HealAll(int heal)
	{
		for (int i = 0; i < m_listSidekick.Length; i++)
		{
			if (m_listSidekick[i] != null)
			{
				HealToSidekickIndex(i, heal);
			}
		}
	}

	private void HealToSidekickIndex(int i, int heal)
	{
		// RequireReceiver makes Unity log an error if nothing on the sidekick handles GetDamage.
		m_listSidekick[i].SendMessage("GetDamage", heal, SendMessageOptions.RequireReceiver);
		GameObject heartEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effect_Base/CartoonFX_Prefab/CFXM2_PickupHeart3")) as GameObject;
		// Parenting at local position zero makes the heart effect follow the sidekick.
		heartEffect.transform.SetParent(m_listSidekick[i].transform);
		heartEffect.transform.localPosition = Vector3.zero;
	}

	private void InitSidekickList()
	{
		m_listSidekick = null;
		m_listSidekick = new GameObject[m_maxSidekicks];
	}

	public void SidekickStart()
	{
		GameObject dummyHelper = GameObject.Find("Dummy_Helper");
		if (dummyHelper)
		{
			m_posList = null;
			m_posList = new Vector3[dummyHelper.transform.childCount];
			for (int i = 0; i < dummyHelper.transform.childCount; i++)
			{
				m_posList[i] = dummyHelper.transform.GetChild(i).position;
			}
		}
		else
		{
			Debug.LogError("there's no Dummy_Helper. cannot gen helper.");
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// MoreSidekick doubles each wave from 2 spawns to 4.
		if (ADManager.Instance.MoreSidekick)
		{
			m_oneTimeMake = 4;
		}
		else
		{
			m_oneTimeMake = 2;
		}
		print("============= START 꼬붕매니저 =============");
		// Clearing earlier schedules first keeps repeated calls from stacking GenSidekick timers;
		// the first wave comes after 1 second, then every m_makeTerm seconds.
		CancelInvoke();
		InvokeRepeating("GenSidekick", 1f, m_makeTerm);
	}

	protected override void OnDestroy()
	{
		SceneManager.activeSceneChanged -= OnActiveSceneChanged;
		base.OnDestroy();
		CancelInvoke();
		m_sidekickIndexes = null;
	}

	protected override void OnActiveSceneChanged(Scene s1, Scene s2)
	{
		if (!s2.name.Contains("Battle"))
		{
			print("꼬붕매니저 : 작동중지");
			CancelInvoke();
			m_sidekickIndexes = null;
			Array.Clear(m_listSidekick, 0, m_listSidekick.Length);
		}
	}

	public void OnStopMakeSidekick()
	{
		CancelInvoke();
	}

	public void InitSidekickIndex()
	{
		print("init sidekick");
		SceneManager.activeSceneChanged += OnActiveSceneChanged;
		m_sidekickIndexes = null;
		// Sized for exactly one main character, e.g. 5 entries with entry 2 main gives [0, 1, 3,
		// 4].
		m_sidekickIndexes = new int[csSingleton<CurrentData>.instance.m_charInfo.Length - 1];
		int count = 0;
		for (int i = 0; i < csSingleton<CurrentData>.instance.m_charInfo.Length; i++)
		{
			if (!csSingleton<CurrentData>.instance.m_charInfo[i].isMain)
			{
				m_sidekickIndexes[count++] = i;
			}
		}
	}

	private Vector3 GetRandomGenPos()
	{
		int index;
		while (true)
		{
			index = UnityEngine.Random.Range(0, m_posList.Length);
			// Rerolls any draw equal to the previous index, e.g. with 3 points and last index 1,
			// drawing 1 repeats and drawing 0 is accepted; with fewer than 2 points the first draw
			// is kept.
			if (m_posList.Length < 2 || m_lastGenPosIndex != index)
			{
				m_lastGenPosIndex = index;
				break;
			}
		}
		return m_posList[index];
	}

	public void DiscountHelp()
	{
		m_curCount--;
		if (m_curCount < 0)
		{
			m_curCount = 0;
		}
	}

	private void GenSidekick()
	{
		for (int i = 0; i < m_oneTimeMake; i++)
		{
			// Requires InitSidekickIndex to have filled m_sidekickIndexes.
			int charIndex = m_sidekickIndexes[UnityEngine.Random.Range(0, m_sidekickIndexes.Length)];
			string classname = csSingleton<CurrentData>.instance.m_charInfo[charIndex].className;
			int level = csSingleton<CurrentData>.instance.m_charInfo[charIndex].level;
			// The level column holds text, so the character's level is compared as a string.
			string prefabName = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(classname).Find((trPlayersStat.Row x) => x.레벨.Equals(level.ToString())).겉모습프리팹;
			GameObject sidekick = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Characters/" + prefabName)) as GameObject;
			sidekick.name = "Sidekick";
			sidekick.tag = "Sidekick";
			sidekick.transform.position = GetRandomGenPos();
			sidekick.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			if (csSingleton<CurrentData>.instance.m_bUseHpBar)
			{
				GameObject hpBar = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIpf_HPbar")) as GameObject;
				hpBar.transform.SetParent(GameObject.FindGameObjectWithTag("WorldSpaceUICamera").transform);
				sidekick.SendMessage("SetHpBar", hpBar, SendMessageOptions.RequireReceiver);
				hpBar.SetActive(false);
			}
			sidekick.GetComponent<csCharStats>().InitStats_Player(classname, level, "addAtkBoundary");
			sidekick.GetComponent<csAnimator>().ChangeAnimation("stun");
			sidekick.GetComponentInChildren<cakeslice.Outline>().color = 2;
			sidekick.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			// Spawned sidekicks survive scene loads.
			UnityEngine.Object.DontDestroyOnLoad(sidekick);
			m_curCount++;
		}
	}
}
