/*
 * Drives one character that may be the player, a caged sidekick waiting to be rescued, or a
 * rescued sidekick, and it branches on the GameObject tag. A caged "Sidekick" is made kinematic
 * and gets an off-screen indicator and a pooled prison, and it destroys itself after 30 seconds
 * unless the player touches it. That touch frees it, calls DontKillMyself and hands it to the
 * sidekick position manager. Update and OnTriggerStay set m_curTarget only when the line of sight
 * is clear, and Process_Heal picks a heal target for healers. OnSkill starts max-level skills by
 * class name, and m_bDoingSkill blocks retargeting until OnSkillDone runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csPlayerAI : csCharBaseBehavior {
	/// <summary>
	/// Set by OnSkillPrepare or OnSkill and cleared by OnSkillDone; while true, OnTriggerStay picks
	/// no new target.
	/// </summary>
	private bool m_bDoingSkill;
	
	/// <summary>
	/// Helper for a caged sidekick, spawned in Start; Update shows it only while the sidekick is
	/// outside the camera viewport.
	/// </summary>
	[SerializeField] private GameObject		m_indicator;
	[SerializeField] private Camera			m_cam;
	/// <summary>
	/// Pooled prison installed at the caged sidekick's spawn point; RemovePrison or KillMyself
	/// despawns it.
	/// </summary>
	[SerializeField] private Transform		m_myPrison;
	/// <summary>
	/// Rescued sidekicks added by RescueSidekick; Process_Heal scans this list to choose whom to
	/// heal.
	/// </summary>
	[SerializeField] private List<GameObject>	m_sidekickList = new List<GameObject>();
	public Renderer[] m_buyRenderer;
	/// <summary>
	/// One block shared by every renderer in m_buyRenderer; SetCharacterColor creates it on first
	/// use.
	/// </summary>
	private MaterialPropertyBlock props_buyCharacter = null;
	/// <summary>
	/// Shop tint lock: 0 is normal, 1 is set by order "골드" and 2 by "판매"; while nonzero, the
	/// selection orders leave the color alone.
	/// </summary>
	private int m_buyCharacter = 0;

	/// <summary>
	/// Default tint that selection, purchase and OnDestroy restore.
	/// </summary>
	private Color whiteColor = new Color32(180, 180, 180, 255);

	/// <summary>
	/// Setup depends on the tag: caged sidekicks get the rescue machinery, and the player gets
	/// heavy physics and, outside scenes whose name contains "Ready", a cursor.
	/// </summary>
	protected override void Start() {
		base.Start();

		// A caged sidekick stays kinematic, so it cannot be pushed until the player's collision
		// sets isKinematic back to false.
		if (gameObject.CompareTag("Sidekick")){
			GetComponent<Rigidbody>().isKinematic = true;

			m_indicator = GameObject.Instantiate(Resources.Load("Prefabs/pfSidekickHelper") as GameObject);
			m_indicator.transform.position = m_trans.position;
			m_indicator.SendMessage("SetSidekick", m_trans, SendMessageOptions.DontRequireReceiver);

			m_cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

			// HideAtkRange also calls CancelInvoke, so it has to run before the KillMyself Invoke
			// below or it would cancel that timer.
			HideAtkRange();
			m_myPrison = GameObject.FindGameObjectWithTag("PoolManager").GetComponent<csPool_User>().InstallAndGetPrison(transform.position);
			Invoke("KillMyself", 30f);
		}
		else if (gameObject.CompareTag("Player")){
			// A mass of 500 and drag of 55 keep the player from being shoved noticeably by
			// collisions.
			m_rigid.mass = 500;
			m_rigid.angularDrag = 55;
			m_rigid.drag = 55;

			// 《EFFECT》플레이어 커서. scene ready가 아닐 때만
			if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Ready")){
				GameObject cursor = GameObject.Instantiate(Resources.Load("Prefabs/pfPlayerCursor") as GameObject);
				cursor.transform.SetParent(m_trans);
				cursor.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Reached through SendMessage from the player's OnCollisionEnter; it returns the prison to the
	/// pool and reports the break position to the pool manager.
	/// </summary>
	private void RemovePrison(){
		if(m_myPrison != null){
			EZ_Pooling.EZ_PoolManager.Despawn(m_myPrison);
			GameObject.FindGameObjectWithTag("PoolManager").SendMessage("OnPrisonBreak", m_trans.position, SendMessageOptions.DontRequireReceiver);

		}
	}
	
	/// <summary>
	/// The indicator is visible only while the sidekick is off-screen; On_Visible hides it again.
	/// </summary>
	private void On_Invisible()
	{
		if (gameObject.CompareTag("Sidekick"))
			m_indicator.SetActive(true);
	}
	
	private void On_Visible()
	{
		if (gameObject.CompareTag("Sidekick"))
			m_indicator.SetActive(false);
	}
	
	/// <summary>
	/// The hit-color animation keeps running even while sidekicks are stopped.
	/// </summary>
	protected override void Update() {
		Process_HitColorAnimation();

		// While m_bSidekickStop is set, no targeting happens and base.Update is skipped.
		if (csSingleton<CurrentData>.instance.m_bSidekickStop){
			return;
		}
		
		// A caged sidekick only tracks its visibility and returns before base.Update, so it never
		// attacks.
		if (gameObject.CompareTag("Sidekick") && m_indicator != null) {
			// If the camera reference is missing, look it up again and skip this frame.
			if (m_cam == null) {
				m_cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
				return;
			}
				
			try{
				Vector3 viewPos = m_cam.WorldToViewportPoint(m_trans.position);
				
				// Viewport coordinates outside 0..1 on either axis mean off-screen; for example,
				// (1.2, 0.5) shows the indicator.
				if (viewPos.x > 1 || viewPos.x < 0.0f || viewPos.y > 1 || viewPos.y < 0.0f)
					On_Invisible();
				else
					On_Visible();
			} catch (System.Exception ex){
				Debug.LogWarning(name + " upate Exception " + m_indicator + "," + m_cam + "," + ex);
			}
			
			return;
		}

		else if (m_curTarget && m_stats.m_bHealer == false){
			// Non-healers keep facing their target and drop it as soon as a BackgroundObject
			// blocks the ray, which also skips base.Update for that frame.
			m_trans.LookAt(m_curTarget);
			// Keep only yaw so the character does not tilt toward targets above or below it.
			m_trans.eulerAngles = new Vector3(0, m_trans.eulerAngles.y, 0);
			
			// The ray length equals the distance to the target, so objects behind the target are
			// not counted.
			RaycastHit[] hit = Physics.RaycastAll(m_trans.position, m_trans.forward, Vector3.Distance(m_trans.position, m_curTarget.position));
			
			for (int i=0; i<hit.Length; ++i){
				if (hit[i].transform.CompareTag("BackgroundObject")){
					m_curTarget = null;
					return;
				}
			}
		}
			
		base.Update();
	}

	/// <summary>
	/// The colors are written to sharedMaterial, which every renderer using that material sees, so
	/// they are set back to the default tint with zero gloss.
	/// </summary>
	protected override void OnDestroy() {
		if (m_indicator){
			Destroy(m_indicator);
		}

		m_sidekickList.Clear();
		m_sidekickList = null;
		CancelInvoke();
		StopAllCoroutines();
		for(int i=0; i<m_buyRenderer.Length; ++i){
			m_buyRenderer[i].SetPropertyBlock(null);
			m_buyRenderer[i].sharedMaterial.SetColor("_Color", whiteColor);
			m_buyRenderer[i].sharedMaterial.SetFloat("_GlossRatio", 0f);
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Removes only the first matching entry; an object not in the list is ignored.
	/// </summary>
	private void RemoveSidekick(GameObject diedSidekick){
		for (int i=0; i<m_sidekickList.Count; ++i)
			if (m_sidekickList[i] == diedSidekick){
				m_sidekickList.RemoveAt(i);
				break;
			}
	}

	/// <summary>
	/// Runs one second after ContinueResult(true): it re-enables movement and AI, restores the
	/// Player tag, unfreezes enemies, sends the mission object its messages and refills HP.
	/// </summary>
	private void ResurrectPlayer(){
		GetComponent<csCharBaseBehavior>().enabled = true;
		GetComponent<csPlayerCtrl>().enabled = true;
		GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
		m_bDieProcess = false;
		gameObject.tag = "Player";
		csSingleton<CurrentData>.instance.m_bEnemyStop = false;

		if (GameObject.FindGameObjectWithTag("TheEvilObject")){
			GameObject.FindGameObjectWithTag("TheEvilObject").SendMessage("SetNoDmg", true, SendMessageOptions.DontRequireReceiver);
			GameObject.FindGameObjectWithTag("TheEvilObject").SendMessage("NoMissionObjectFail", SendMessageOptions.DontRequireReceiver);
		}

		// Full heal, then refresh the bar so the UI matches the new value.
		m_stats.m_curHp = m_stats.m_maxHp;
		OnChangeHpBar();
	}

	/// <summary>
	/// true plays the resurrect effect and animation, then resurrects after one second; false
	/// destroys the player object.
	/// </summary>
	private void ContinueResult(bool bResult){
		if (bResult){
			Instantiate(Resources.Load("Prefabs/Etc/Eff_Resurrect_oneShot"), m_trans.position, Quaternion.identity);
			m_anim.DoAnimation_Resurrect();
			Invoke("ResurrectPlayer", 1f);
		}
		
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// The tag check means only the player triggers a rescue, and only on a still-caged sidekick,
	/// since rescued ones are retagged "Sidekick_Rescued".
	/// </summary>
	private void OnCollisionEnter(Collision c)
	{
		if (gameObject.CompareTag("Player") && c.gameObject.CompareTag("Sidekick")){
			c.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			c.gameObject.SendMessage("RemovePrison", SendMessageOptions.DontRequireReceiver);
			RescueSidekick(c.gameObject);
		}
	}
	
	/// <summary>
	/// Acquires a target only when idle: not casting, has stats, not a healer, no current target,
	/// and not a caged sidekick; only CapsuleColliders tagged Enemy and in sight qualify.
	/// </summary>
	private void OnTriggerStay(Collider c)
	{
		// is doing skill now
		if (m_bDoingSkill)
			return;
		
		if (!m_stats)
			return;
		
		if (m_stats.m_bHealer)
			return;
		
		if (m_curTarget != null)
			return;
		
		if (CompareTag("Sidekick"))
			return;

		if (c.CompareTag("Player"))
			return;

		if (c.CompareTag("Sidekick_Rescued"))
			return;

		if (c is CapsuleCollider == false)
			return;
		
		if (c.CompareTag("Enemy") && IsInsight(c.gameObject)){
			m_trans.LookAt(c.transform);
			m_trans.eulerAngles = new Vector3(0, m_trans.eulerAngles.y, 0);
			
			// Same line-of-sight test as Update; a BackgroundObject in between rejects this enemy,
			// and a later stay event can try again.
			RaycastHit[] hit = Physics.RaycastAll(m_trans.position, m_trans.forward, Vector3.Distance(m_trans.position, c.transform.position));
			
			for (int i=0; i<hit.Length; ++i){
				if (hit[i].transform.CompareTag("BackgroundObject")){
					return;
				}
			}
			
			m_curTarget = c.gameObject.transform;
		}
	}

	/// <summary>
	/// For healers, m_curTarget ends up as whoever should be healed, or null when nobody is
	/// damaged.
	/// </summary>
	protected override void Process_Heal(){
		if (m_stats.m_bHealer == false)
			return;
		
		m_curTarget = null;
		// With no sidekicks, the healer targets itself only when damaged.
		if (m_sidekickList.Count == 0){
			if (m_stats.m_curHp < m_stats.m_maxHp)
				m_curTarget = transform;
		}

		else{
			// Picks the visible, damaged sidekick with the lowest current HP; because the
			// comparison is strict, ties keep the earlier index.
			int target_id = -1;
			int lower_hp = int.MaxValue;

			for (int i=0; i<m_sidekickList.Count; ++i){
				if (IsInsight(m_sidekickList[i]) == false)
					continue;

				csCharStats stats = m_sidekickList[i].GetComponent<csCharStats>();
				if (stats.m_curHp == stats.m_maxHp)
					continue;

				if (stats.m_curHp < lower_hp){
					lower_hp = stats.m_curHp;
					target_id = i;
				}
			}

			bool heal_me = false;
			if (m_stats.m_curHp < m_stats.m_maxHp)
				heal_me = true;

			if (target_id != -1){
				// Compares raw HP, not ratios: with the self at 40 and a sidekick at 40, the
				// sidekick is chosen; with the self at 30, the self is chosen.
				if (heal_me && m_stats.m_curHp < lower_hp)
					m_curTarget = transform;
				else
					m_curTarget = m_sidekickList[target_id].transform;
			}

			else if (heal_me)
				m_curTarget = transform;
		}
	}

	/// <summary>
	/// Hides the first child whose name contains "Collider_Atk_", then cancels every pending Invoke
	/// on this component, KillMyself included.
	/// </summary>
	private void HideAtkRange(){
		for (int i=0; i<m_trans.childCount; ++i)
			if (m_trans.GetChild(i).name.Contains("Collider_Atk_")){
				m_trans.GetChild(i).gameObject.SetActive(false);
				break;
			}

		CancelInvoke();
	}
	
	/// <summary>
	/// Called on rescue: removes the indicator, cancels the 30-second KillMyself, and shows the
	/// attack range for one second before HideAtkRange hides it again.
	/// </summary>
	public void DontKillMyself(){
		if (m_indicator){
			Destroy(m_indicator);
			m_indicator = null;
		}
		
		CancelInvoke();
		
		for (int i=0; i<m_trans.childCount; ++i)
			if (m_trans.GetChild(i).name.Contains("Collider_Atk_")){
				m_trans.GetChild(i).gameObject.SetActive(true);
				Invoke("HideAtkRange", 1f);
				break;
			}
	}
	
	/// <summary>
	/// Acts only while the tag is still "Sidekick"; once rescued and retagged, nothing happens.
	/// </summary>
	private void KillMyself(){
		if (gameObject.CompareTag("Sidekick")){
			if(m_myPrison != null){
				EZ_Pooling.EZ_PoolManager.Despawn(m_myPrison);
			}
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// If the position manager has no free slot, the sidekick is destroyed and the code calls
	/// DiscountHelp and OnGoldChange(250, 1) instead.
	/// </summary>
	private void RescueSidekick(GameObject sidekick){
		csSidekickPosManager mgr = GetComponentInChildren<csSidekickPosManager>();
		if (!mgr.CanLoadSidekick()){
			Destroy(sidekick);
			csSingleton<SidekickManager>.instance.DiscountHelp();
			csSingleton<CurrentData>.instance.OnGoldChange(250, 1);
			return;
		}

		// csSidekickCtrl is added only once; its Start retags the object "Sidekick_Rescued".
		if(!sidekick.GetComponent<csSidekickCtrl>()){
			sidekick.AddComponent<csSidekickCtrl>();
		}
		sidekick.GetComponent<csPlayerAI>().DontKillMyself();
		// Adds while the list holds 0 to 3 entries, so at most four are tracked; past that only a
		// warning is logged, but the manager and SidekickManager still receive the sidekick.
		if (m_sidekickList.Count <= 3){	// 추가
			m_sidekickList.Add(sidekick);
		}
		else{
			Debug.LogWarning("Warning #0LLPQ");
		}
		mgr.OnAddSidekick(sidekick);
		csSingleton<SidekickManager>.instance.AddListSidekick(sidekick);
	}

	/// <summary>
	/// Stops running coroutines and blocks retargeting until OnSkillDone.
	/// </summary>
	public void OnSkillPrepare(){
		StopAllCoroutines();
		m_bDoingSkill = true;

		if(m_stats.m_classname == "마법사04")
			return;
	}

	/// <summary>
	/// Starts the max-level skill chosen by m_stats.m_classname; an unmatched name only sets
	/// m_bDoingSkill. Only the "마법사04" branch clears the flag itself, when its coroutine ends.
	/// </summary>
	public void OnSkill(){
		print("on skill - cs player AI");
		// Stopping coroutines here also ends a meteor coroutine that is still running.
		StopAllCoroutines();
		m_bDoingSkill = true;
		
		
		if (m_stats.m_classname == "힐러")
			MaxLvSkill_MakeShields();
		else if (m_stats.m_classname == "워리어")
			MaxLvSkill_Warrior();
		else if (m_stats.m_classname == "기사")
			MaxLvSkill_Knight();
		else if (m_stats.m_classname == "마법사02")
			MaxLvSkill_Wizard02();
		else if (m_stats.m_classname == "마법사04")
			StartCoroutine(MaxLvSkill_Wizard04());
		

		else if (m_stats.m_classname == "마법사01"){
			GameObject thunder = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/Wizard01Skill") as GameObject);
			thunder.transform.position = m_trans.position + m_trans.forward;
		}
		
		
		else if (m_stats.m_classname == "마법사03"){
			// The dragon count comes from Random.Range(2,4); each dragon gets a fixed offset
			// around the player, one unit up, and is turned to face the player.
			for (int i=0; i<Random.Range(2,4); ++i){
				GameObject dragon = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/Skill_Summoned_Dragon") as GameObject);
				
				if (i == 0)
					dragon.transform.position = m_trans.position + m_trans.forward + Vector3.up;
				else if (i == 1)
					dragon.transform.position = m_trans.position + m_trans.right + Vector3.up;
				else if (i == 2)
					dragon.transform.position = m_trans.position + (-m_trans.right) + Vector3.up;
				else if (i == 3)
					dragon.transform.position = m_trans.position + (-m_trans.forward) + Vector3.up;
					
				dragon.transform.LookAt(m_trans);
			}
		}
		
		// rogue skill 01
		else if (m_stats.m_classname == "도적01"){
			SendMessage("Effect_MaxLvSkill_Rogue01");
		}
		
		// rogue skill 02
		else if (m_stats.m_classname == "도적02"){
			// Two mirror objects, parented to this character and initialized with index 0 or 1.
			for(int i=0; i<2; ++i){
				GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/Skill_Rogue02_Skill_2nd") as GameObject);
				go.transform.SetParent(m_trans);
				go.GetComponent<csRogueSkill_Mirrors>().InitMirrors(this, m_stats, i);
			}
		}
		
		// archer skill 02
		else if (m_stats.m_classname == "아처02"){
			SendMessage("Effect_MaxLvSkill_Archer02");
		}
		
		// archer skill 01
		else if (m_stats.m_classname == "아처01"){
			SendMessage("Effect_MaxLvSkill_Archer01");
		}
	}

	public void OnSkillDone(){
		m_bDoingSkill = false;
	}
	
	/// <summary>
	/// Deals up to seven one-second ticks, each sending GetDamage with a random value from 50 to
	/// 129 to every child of the EnemyArmy object. It stops early if the army is gone or empty,
	/// then clears m_bDoingSkill.
	/// </summary>
	private IEnumerator MaxLvSkill_Wizard04(){
		GameObject meteor = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/MeteorSwarm") as GameObject);
		meteor.transform.position = m_trans.position;
		meteor.GetComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>().InitMeteor(m_trans.position);

		GameObject army = GameObject.FindGameObjectWithTag("EnemyArmy");

		for (int i=0; i<7; ++i){
			if (army == null)
				break;

			if (army.transform.childCount == 0)
				break;

			yield return new WaitForSeconds(1f);
			// Checked again after the wait, since the army object can be destroyed during it.
			if (army == null)
				break;
			print("미티어 데미지");

			for (int j=0; j<army.transform.childCount; ++j)
				army.transform.GetChild(j).SendMessage("GetDamage", Random.Range(50, 130), SendMessageOptions.DontRequireReceiver);
		}

		OnSkillDone();
	}

	//탑매니저 직업 스킬 2.4.0
	private void MaxLvSkill_Wizard02(){
		// Effect handling is delegated by SendMessage to this object's own components.
		SendMessage("Effect_MaxLvSkill_Wizard02");
	}

	//기사 전멸폭발 2.4.0
	private void MaxLvSkill_Knight(){
		// The effect goes to the object tagged Player, not to this one, so a sidekick knight
		// triggers it on the player.
		if (GameObject.FindGameObjectWithTag("Player"))
			GameObject.FindGameObjectWithTag("Player").SendMessage("Effect_MaxLvSkill_Knight");
	}

	//워리어 전방폭발 2.4.0
	private void MaxLvSkill_Warrior(){
		SendMessage("Effect_MaxLvSkill_Warrior");
	}
	
	////힐러 성기사 실드 2.4.0
	private void MaxLvSkill_MakeShields(){
		// Sends the shield effect to the player and to every non-null entry in SidekickManager's
		// list.
		if (GameObject.FindGameObjectWithTag("Player")){
			GameObject.FindGameObjectWithTag("Player").SendMessage("Effect_MaxLvSkill_Shield");
		}
		for (int i=0; i<csSingleton<SidekickManager>.instance.GetListSidekick().Length; ++i){
			if (csSingleton<SidekickManager>.instance.GetListSidekick()[i] != null)
				csSingleton<SidekickManager>.instance.GetListSidekick()[i].SendMessage("Effect_MaxLvSkill_Shield");
		}
	}

	/// <summary>
	/// Tints m_buyRenderer for the character shop. "기본" or "선택됨" restore the default color and play
	/// stand; "안선택됨" dims to 0.1 gray and plays sit. These recolor only while m_buyCharacter is 0;
	/// "골드" and "판매" blacken the renderers and set the lock.
	/// </summary>
	private void SetCharacterColor(string order){
		if (m_anim == null)
			m_anim = GetComponent<csAnimator>();

		// Filled from each renderer in turn, so the block ends up holding the last renderer's
		// values.
		if (props_buyCharacter == null){
			props_buyCharacter = new MaterialPropertyBlock();
			for (int i=0; i<m_buyRenderer.Length; ++i)
				m_buyRenderer[i].GetPropertyBlock(props_buyCharacter);
		}

		if (order == "기본" || order == "선택됨"){
			if (m_buyCharacter == 0){
				props_buyCharacter.SetColor("_Color", whiteColor);
				for (int i=0; i<m_buyRenderer.Length; ++i)
					m_buyRenderer[i].SetPropertyBlock(props_buyCharacter);
			}
			m_anim.DoAnimation_Stand();
		}
		else if (order == "골드"){
			m_buyCharacter = 1;
			props_buyCharacter.SetColor("_Color", new Color(0,0,0));
			for (int i=0; i<m_buyRenderer.Length; ++i)
				m_buyRenderer[i].SetPropertyBlock(props_buyCharacter);
		}
		else if (order == "판매"){
			m_buyCharacter = 2;
			props_buyCharacter.SetColor("_Color", new Color(0,0,0));
			for (int i=0; i<m_buyRenderer.Length; ++i)
				m_buyRenderer[i].SetPropertyBlock(props_buyCharacter);
		}
		else if (order == "안선택됨"){
			if (m_buyCharacter == 0){
				props_buyCharacter.SetColor("_Color", new Color(0.1f,0.1f,0.1f));
				for (int i=0; i<m_buyRenderer.Length; ++i)
					m_buyRenderer[i].SetPropertyBlock(props_buyCharacter);
			}
			m_anim.DoAnimation_Sit();
		}
	}

	/// <summary>
	/// Unlocks the tint and restores the default color; SetCharacterColor must have run first so
	/// the block exists.
	/// </summary>
	private void OnBuyCharacter(){
		m_buyCharacter = 0;
		props_buyCharacter.SetColor("_Color", whiteColor);
		for (int i=0; i<m_buyRenderer.Length; ++i)
			m_buyRenderer[i].SetPropertyBlock(props_buyCharacter);
	}
}
