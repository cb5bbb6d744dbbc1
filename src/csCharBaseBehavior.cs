/*
 * Runs a combat character's shared behaviour. Each frame Update runs the heal hook and then the
 * attack timer. When the timer allows, csAnimator plays an attack and calls back MakeShot, which
 * spawns a projectile from the Dummy_Bullet child toward m_curTarget. Incoming damage arrives
 * through GetDamage: special codes become fixed amounts, csCharStats and the hp bar are updated,
 * and a character at zero hp goes to DieAndDestroy, which runs once and handles physics, rewards
 * and continue or game over. Max-level skill methods set flags that MakeShot and GetDamage read,
 * and most of them schedule their own clear by name through Invoke.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class csCharBaseBehavior : MonoBehaviour // get damage, attack logic, monster die, dmg hit target color change, damaged effect. 
{
	/// <summary>
	/// Set when the player's death is handled, or by QuitToLobby; OnDestroy then removes every
	/// sidekick and loads the GameOverPurchase scene.
	/// </summary>
	bool m_bPlayerDie = false;
	protected csCharStats m_stats;
	/// <summary>
	/// Start clears this for the Player and Sidekick tags. The value is passed to csAnimator and to
	/// each projectile, and it decides whether a death grants rewards.
	/// </summary>
	protected bool m_bEnemy = true;
	protected string m_name = string.Empty;
	protected bool m_bCanAttack = true;
	protected bool m_bCanMove = true;
	protected bool m_bIsBoss = false;
	protected bool m_bAngryBoss = false;
	/// <summary>
	/// While this is above zero on a boss, OnStatusEffects rejects every status effect.
	/// </summary>
	protected float m_bossImmuneTime = 0f;

	[SerializeField]
	protected Transform m_curTarget;
	protected Transform m_trans;
	/// <summary>
	/// Spawn position for every projectile and shuriken; Start destroys the object when the child
	/// is missing.
	/// </summary>
	protected Transform m_genPoint;
	protected csAnimator m_anim;
	protected Rigidbody m_rigid;
	protected bool m_bSkillNoDmg = false; // skill 무적 상태.
	protected bool m_bDieProcess = false;
	/// <summary>
	/// While set, GetDamage ignores positive damage.
	/// </summary>
	protected bool m_bShildOn = false;
	protected bool m_bWarriorSkill = false;
	protected bool m_bArcher02Skill = false;
	protected bool m_bArcher01Skill = false;
	/// <summary>
	/// MakeShot launches a shuriken only while this is false and m_shurikenCount is above zero.
	/// Each launch sets this flag and spends one from the count.
	/// </summary>
	protected bool m_bShurikenIsFlying = false;
	protected int m_shurikenCount = 0;
	/// <summary>
	/// Both archer skills share this one effect object. Each skill creates it only when it is null,
	/// and either skill's clear destroys it.
	/// </summary>
	protected GameObject m_archerEffect = null;

	// Sound
	public AudioClip 피격음 = null;
	public AudioClip 사망음 = null;
	public GameObject m_ragdoll;

	private csHpBar m_hpBar = null;
	/// <summary>
	/// Renderers that get the hit flash; an empty array turns the flash off.
	/// </summary>
	public SkinnedMeshRenderer[] m_renderer;
	/// <summary>
	/// GetDamage sets this to 0.2 seconds on positive damage, and Process_HitColorAnimation counts
	/// it down.
	/// </summary>
	private float m_dmgTimer = 0f; // 맞으면 순간적으로 몸이 하얘짐.
	/// <summary>
	/// Copied from the first renderer's current block in Start, then applied to every renderer
	/// during a flash.
	/// </summary>
	private MaterialPropertyBlock props_hit;
	public Transform GetCurTarget(){ 
		return m_curTarget;
	}

	protected virtual void Awake()
	{
		m_trans = transform; // cheap variable.
	}

	// Use this for initialization
	protected virtual void Start () 
	{
		m_stats = this.gameObject.GetComponent<csCharStats> ();
		m_anim = this.gameObject.GetComponent<csAnimator> ();
		m_rigid = this.gameObject.GetComponent<Rigidbody> ();

		// Destroy takes effect at the end of the frame, so the rest of Start still runs after the
		// error is logged.
		m_genPoint = transform.Find("Dummy_Bullet");
		if (m_genPoint == null )
		{
			Debug.LogError("Error #001D");
			Destroy(this.gameObject);
		}

		if( this.gameObject.CompareTag("Player") || this.gameObject.CompareTag("Sidekick") )
		{
			m_bEnemy = false;
		}
			
		// props_hit is created only when renderers exist; Process_HitColorAnimation checks the
		// same length, so it never touches a null block.
		if( m_renderer.Length > 0 )
		{
			props_hit = new MaterialPropertyBlock();
			m_renderer[0].GetPropertyBlock(props_hit);
		}

		m_anim.m_bEnemy = m_bEnemy;
		// m_hpBar stays null until SetHpBar assigns it, and until then this call returns without
		// effect.
		OnChangeHpBar();
	}

	/// <summary>
	/// Ends the active skills at once. Pending Invoke timers are not cancelled, so each clear
	/// method runs again when its timer expires.
	/// </summary>
	private void ClearSkill()
	{
		if( m_bWarriorSkill )
			OnClear_Warrior();
		if( m_bArcher01Skill )
			OnClear_Archer01();
		if( m_bArcher02Skill )
			OnClear_Archer02();
		OnClear_Shield();
		m_bShurikenIsFlying = false;
		m_shurikenCount = 0;
	}

	/// <summary>
	/// True turns the character to a fixed 160 degree yaw, clears skills and plays the victory
	/// animation on it and on every rescued sidekick; false sets them all back to standing.
	/// </summary>
	private void VictoryAnimation( bool bOn )
	{
		if( bOn == true )
		{
			m_trans.localEulerAngles = new Vector3(0f, 160f, 0f);
			m_anim.DoAnimation_Victory();
			ClearSkill();

			GameObject[] arrChild = GameObject.FindGameObjectsWithTag("Sidekick_Rescued");
			for(int i = 0; i < arrChild.Length; i++)
			{
				arrChild[i].GetComponent<csCharBaseBehavior>().ClearSkill();
				arrChild[i].GetComponent<csAnimator>().DoAnimation_Victory();
			}
		}
		else
		{
			m_anim.DoAnimation_Stand();
			GameObject[] arrChild = GameObject.FindGameObjectsWithTag("Sidekick_Rescued");
			for(int i = 0; i < arrChild.Length; i++)
			{
				print(this.name);
				arrChild[i].GetComponent<csAnimator>().DoAnimation_Stand();
			}
		}
	}

	/// <summary>
	/// The flag is set before Destroy so that OnDestroy takes the game-over path 0.1 seconds later.
	/// </summary>
	private void QuitToLobby()
	{
		m_bPlayerDie = true;
		this.GetComponent<csCharBaseBehavior>().enabled = false;
		Destroy(this.gameObject, 0.1f);
	}

	/// <summary>
	/// Removing the override returns the materials to their defaults. DieAndDestroy disables this
	/// component, so any hit flash is cleared on death.
	/// </summary>
	protected virtual void OnDisable()
	{
		if( m_renderer.Length > 0 )
		{
			for(int i = 0; i < m_renderer.Length; i++)
				m_renderer[i].SetPropertyBlock(null);
		}
	}

	/// <summary>
	/// The hp bar is a separate object and has to be destroyed here. Unity also calls OnDestroy on
	/// scene unload, so 사망음 plays then as well.
	/// </summary>
	protected virtual void OnDestroy()
	{
		// HPbar삭제.
		if( m_hpBar )
		{
			Destroy(m_hpBar.gameObject);
		}

		if (사망음)
		{
			csSingleton<DeviceManager>.instance.PlaySound(사망음);
		}

		if( m_bPlayerDie )
		{
			print("game over.");
			GameObject[] sidekicks = GameObject.FindGameObjectsWithTag("Sidekick");
			for(int i = 0; i < sidekicks.Length; i++)
			{
				Destroy(sidekicks[i]);
			}

			GameObject[] sidekicks2 = GameObject.FindGameObjectsWithTag("Sidekick_Rescued");
			for(int i = 0; i < sidekicks2.Length; i++)
			{
				Destroy(sidekicks2[i]);
			}

			SceneManager.LoadScene("GameOverPurchase");	
		}
	}

	/// <summary>
	/// Forgets the target once it leaves this trigger.
	/// </summary>
	protected virtual void OnTriggerExit( Collider c )
	{
		if( m_curTarget == c.gameObject.transform )
			m_curTarget = null;
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
		// Heal runs before attack. Process_HitColorAnimation is not called from this Update.
		Process_Heal();
		Process_Attack();
	}

	protected virtual void Process_HitColorAnimation()
	{
		// dmg color 처리.
		if( m_dmgTimer > 0f && m_renderer.Length > 0 )
		{
			// The countdown runs only while the timer is positive. The frame that crosses zero
			// clears the override, and after that the renderers are left alone. At 60 fps, 0.2
			// seconds gives about 12 flashed frames.
			m_dmgTimer -= Time.deltaTime;
			if( m_dmgTimer > 0f )
			{
				props_hit.SetFloat("_GlossRatio", 0.5f);
				for(int i = 0; i < m_renderer.Length; i++)
				{
					m_renderer[i].SetPropertyBlock(props_hit);
				}
			}
			else
			{
				for(int i = 0; i < m_renderer.Length; i++)
				{
					m_renderer[i].SetPropertyBlock(null);
				}
			}
		}
	}

	protected virtual void Process_Heal() {}

	/// <summary>
	/// Points the transform at the target to read the direction, then restores the original forward
	/// vector. The target passes when the angle is within half of m_range_angle and the distance is
	/// within m_range_dist. With a range angle of 90, a target 40 degrees off passes and one 50
	/// degrees off fails. LookAt and Distance work in 3D, so a height difference adds to both.
	/// </summary>
	protected virtual bool IsInsight( GameObject targetTest )
	{
		if( !m_stats )
			return false;

		Vector3 forwardOriginal = transform.forward;
		Vector3 forwardNew;
		transform.LookAt(targetTest.transform);
		forwardNew = transform.forward;

		transform.forward = forwardOriginal;

		// check angle.
		float fAngle = Vector3.Angle(forwardOriginal, forwardNew);
		// check distance.
		float fDist = Vector3.Distance(targetTest.transform.position, transform.position);
		if( fAngle <= (m_stats.m_range_angle/2f) && fDist <= m_stats.m_range_dist)
		{
			return true;
		}
		return false;
	}

	protected void Process_Attack()
	{
		// An angry boss asks for an attack every frame, whatever the cooldown or target.
		if( m_bAngryBoss )
		{
			m_anim.DoAnimation_Attack(MakeShot, m_stats.m_atkCooltime, 0);
			return;
		}

		if( m_bCanAttack == false )
			return;
		
		// The cooldown keeps falling even with no target, so the first target that appears can be
		// attacked on that frame.
		m_stats.m_curAtkCooltime -= Time.deltaTime;
		if( m_curTarget == null )
			return;
		// DieAndDestroy retags the dead as Untagged, so this drops a dead target.
		if( m_curTarget.CompareTag("Untagged") )
		{
			m_curTarget = null;
			return;
		}

		if( m_stats.m_curAtkCooltime <= 0f )
		{
			m_stats.m_curAtkCooltime = m_stats.m_atkCooltime; // 공격 쿨타임 초기화.
			int rapidAttack = 0;
			// Only the "rapid" style passes its value through to the animation.
			if( m_stats.m_attackStyle == "rapid" )
			{
				rapidAttack = m_stats.m_attackStyleValue;
			}
			m_anim.DoAnimation_Attack(MakeShot, m_stats.m_atkCooltime, rapidAttack);
		}
	}

	// Animation 공격 이벤트.
	private void MakeShot()
	{
		// 공격 체크.
		bool bNoTarget = false;
		// Called by csAnimator at the attack's hit moment; the target may have been lost since the
		// attack started.
		if( m_curTarget == null )
			return;

		// 아군 치료일 경우.
		if( m_stats.m_bHealer == true )
		{
			GameObject effect = GameObject.Instantiate( Resources.Load("Prefabs/Effect_01/Bullet_hit/" + m_stats.m_atk_effectName) as GameObject );
			effect.transform.position = m_curTarget.position;

			// Healing sends the negated damage. GetDamage subtracts it, so a damage of 30 adds 30
			// hp, capped at the maximum.
			m_curTarget.SendMessage("GetDamage", -m_stats.m_dmg, SendMessageOptions.DontRequireReceiver );
			m_curTarget = null;
			return;
		}

		if( m_curTarget.CompareTag("Untagged") )
		{
			m_curTarget = null;
			bNoTarget = true;
		}
		// A prefab name of "no" means no projectile is spawned; OnAttackDone ends the attack in
		// either case.
		if( m_stats.m_atk_prefabName == "no" )
			bNoTarget = true;

		if( bNoTarget == true )
		{
			m_anim.OnAttackDone();
			return;
		}
		// 스킬 체크 활성화 되면 스킬로 날리기.
		try
		{
			// Archer01's skill uses its own bullet at plain damage and skips the boss skill and
			// shuriken steps.
			if( m_bArcher01Skill == true )
			{
				var obj = GameObject.Instantiate( Resources.Load("Prefabs/Effect_01/Bullet/Archer01_MaxSkill_Bullet") as GameObject );
				obj.transform.position = m_genPoint.position;
				obj.GetComponent<csWeaponEffect>().ShotToTarget(this.gameObject, m_curTarget, m_stats.m_dmg, m_stats.m_atk_effectName, m_bEnemy);
				return;
			}

			string strAtk = m_stats.m_atk_prefabName;
			float fDmgFactor = 1f;
			// Once the boss skill cooldown falls below zero, this shot uses the boss skill prefab
			// and damage factor, restarts that cooldown and ends the angry state.
			if( m_bIsBoss == true && m_stats.m_bossCurSkillCooltime < 0f )
			{
				m_stats.m_bossCurSkillCooltime = m_stats.m_bossSkillCooltime;
				strAtk = m_stats.m_bossSkill_prefabName;
				fDmgFactor = m_stats.m_bossSkillDmgFactor;
				print ( "********* 보스스킬 뻥튀기 :" + fDmgFactor);

				m_bAngryBoss = false; // 분노 풀림.
			}

			var eff = GameObject.Instantiate( Resources.Load("Prefabs/Effect_01/Bullet/" + strAtk ) as GameObject );
			if( eff == null)
			{
				print(strAtk + " is null");
				return;
			}

			// The shuriken flies in addition to the normal shot.
			if( m_shurikenCount > 0 && m_bShurikenIsFlying == false )
			{
				var shuriken = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/Skill_Rogue01") as GameObject);
				shuriken.transform.position = m_genPoint.position;
				shuriken.SendMessage("StartShuriken", m_curTarget, SendMessageOptions.DontRequireReceiver);
				m_shurikenCount--;
				m_bShurikenIsFlying = true;
			}

			eff.transform.position = m_genPoint.position;

			// The scaled damage is truncated: 45 damage with factor 1.5 gives 67.
			eff.GetComponent<csWeaponEffect>().ShotToTarget(this.gameObject, m_curTarget, (int)(m_stats.m_dmg * fDmgFactor), m_stats.m_atk_effectName, m_bEnemy);
			// When both skills are active, else-if lets the warrior skill take precedence over
			// Archer02.
			if( m_bWarriorSkill == true )
			{
				eff.transform.localScale = new Vector3(2.5f, 1.5f, 2.5f);
				eff.GetComponent<csWeaponEffect_Warrior>().IgnoreWall();
			}
			else if( m_bArcher02Skill == true )
			{
				eff.transform.localScale = new Vector3(2.5f, 1.3f, 2.5f);
				eff.GetComponent<csWeaponEffect_Archer02>().Archer02MaxSkillOn();
			}
		}
		catch( System.Exception e )
		{
			Debug.LogWarning(e);
			Debug.LogWarning(m_stats.m_atk_prefabName + " 라는 프리팹이 없는지 확인해주세요.");
		}
	}

	// 미사일이 벽에 가로막혔으면 m_curTarget을 날려준다.
	protected virtual void ShotHitBackgroundObject( bool bTrue )
	{
		if( bTrue )
		{
			m_curTarget = null;
		}
	}

	public virtual void GetDamage(int dmg)
	{
		// While the global ignore flag is on, only code 20001 gets through.
		if (csSingleton<CurrentData>.instance.m_ignoreCharacterDamage == true && dmg != 20001)
			return;

		if( m_bDieProcess == true )
			return;

		// 무적 상태인 캐릭터에게 0보다 큰 데미지가 들어왔을 때는 무시. -- 점프, 포탈, 점멸
		if( ( m_bShildOn == true || m_bSkillNoDmg == true ) && dmg > 0 && dmg != (int)DamType.TYPE.Heal )
		{
			return;
		}
		
		if( !m_stats )
			return;
		
		// Stays 0 except for code 20001, which DieAndDestroy uses to skip rewards and the kill
		// count.
		int dieType = 0;
		if( dmg == 10001 ) // 25%의 고정 대미지
		{
			// With a max hp of 400, code 10001 deals 100 and also sends SetMorningJump.
			dmg = (int)(m_stats.m_maxHp * 0.25f);
			SendMessage("SetMorningJump", SendMessageOptions.DontRequireReceiver);
		}
		else if( dmg == (int)DamType.TYPE.TimeAttackExceed ) // 10%의 고정 대미지.
		{
			// With a max hp of 400 this deals 40.
			dmg = (int)(m_stats.m_maxHp * 0.1f);
		}
		else if( dmg == 10003 ) // 즉사.
		{
			// Deals exactly the current hp, which leaves hp at 0.
			dmg = m_stats.m_curHp;
		}
		else if( dmg == (int)DamType.TYPE.Heal ) // 틱 단위 회복.
		{
			// Does nothing at full hp. Otherwise it becomes a negative amount; the player also
			// adds the global tick heal.
			if( m_stats.m_curHp >= m_stats.m_maxHp )
				return;
			if( this.gameObject.CompareTag("Player") )
				dmg = -(csSingleton<CurrentData>.instance.globalStat_hpTickHeal + m_stats.m_myTickHeal);
			else
				dmg = -m_stats.m_myTickHeal;
		}
		else if( dmg == 20001 )
		{
			if (m_stats != null)
				dmg = m_stats.m_curHp;
			dieType = 20001;
		}

		// A negative amount raises hp, and the clamp below caps it at the maximum.
		m_stats.m_curHp -= dmg;

		// Sound and hit flash play only for positive amounts, after the codes above have been
		// converted.
		if( dmg > 0 )
		{
			if (피격음 != null)
			{
				csSingleton<DeviceManager>.instance.PlaySound(피격음);
			}
			m_dmgTimer = 0.2f;
		}
			

		if( m_stats.m_curHp > m_stats.m_maxHp )
		{
			m_stats.m_curHp = m_stats.m_maxHp;
		}

		//해당 케릭터가 가한 데미지 저장
		csSingleton<ReportData>.instance.AddDeal(m_stats.m_classname, dmg);

		if( m_stats.m_curHp > 0 )
		{
			// Sent as a message, so other components on this object that have OnChangeHpBar
			// receive it too.
			SendMessage("OnChangeHpBar", SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			if( this.gameObject.CompareTag("Player") )
			{
				m_bPlayerDie = true;
			}
			else if( this.gameObject.CompareTag("Sidekick_Rescued")
			          && this.gameObject.GetComponent<csEnemyAI>() == null )
			{
				if( GameObject.FindGameObjectWithTag("SkillButtonManager") )
					GameObject.FindGameObjectWithTag("SkillButtonManager").SendMessage("RemoveMySkill", m_trans);
				
				csSingleton<SidekickManager>.instance.RemoveListSidekick(this.gameObject);
				this.gameObject.SendMessage("SidekickHasDie");

				if( GameObject.FindGameObjectWithTag("Player") )
				{
					GameObject.FindGameObjectWithTag("Player").SendMessage("RemoveSidekick", this.gameObject, SendMessageOptions.DontRequireReceiver);
				}
				else if( GameObject.FindGameObjectWithTag("WaitContinue") )
				{
					GameObject.FindGameObjectWithTag("WaitContinue").SendMessage("RemoveSidekick", this.gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
			DieAndDestroy(dieType);
		}
	}

	// dieType이 20001이면 킬 카운트 안올라감.
	protected virtual void DieAndDestroy(int dieType = 0)
	{
		// Guards against a second call, since several damage sources can reach zero hp.
		if( m_bDieProcess == true )
			return;
		m_bDieProcess = true;
		
		// Code 99999 skips the death animation and takes the player-death path.
		if( dieType != 99999 )
			m_anim.DoAnimation_Die();
		else
			m_bPlayerDie = true;

		// A dead player keeps an hp bar shown at zero; any other character's bar is destroyed.
		if( m_hpBar ) // HpBar 파괴.
		{
			if( m_bPlayerDie )
			{
				m_stats.m_curHp = 0;
				SendMessage("OnChangeHpBar", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				Destroy(m_hpBar.gameObject);
			}
		}

		// 사망시 조작 비활성화.
		if( this.GetComponent<csPlayerCtrl>() )
		{
			this.GetComponent<csPlayerCtrl>().enabled = false;
		}
		if( this.GetComponent<NavMeshAgent>() )
		{
			this.GetComponent<NavMeshAgent>().enabled = false;
		}

		float fFadeoutTime = 1.5f;
		
		// Only non-player deaths get physics. Gravity is on, and Y position plus X/Z rotation are
		// frozen.
		if( m_bPlayerDie == false ) // 플레이어가 사망하지 않았을 때.
		{
			m_rigid.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY);
			m_rigid.angularDrag = 1f;
			m_rigid.drag = 1f;
			m_rigid.useGravity = true;
			
			// 11번 중 1번은 멀리 증발함.
			int rand2 = Random.Range(0, 11); // 11은 포함 X
			// One roll in 11 (a 0 from 0..10) unfreezes the body and pushes it toward the camera;
			// this death fades in 1.0 second instead of 1.5.
			if( rand2 < 1 )
			{
				m_rigid.mass = 1f;
				m_rigid.constraints = RigidbodyConstraints.None;
				if( GameObject.FindGameObjectWithTag("MainCamera" ) )
				{
					m_trans.LookAt( GameObject.FindGameObjectWithTag("MainCamera" ).transform ); // 타워 레벨링 할 때.
					m_rigid.AddForce( m_trans.forward * 4000f, ForceMode.Force );
				}
				else
				{
					m_trans.LookAt( GameObject.FindGameObjectWithTag("SkillWatchCamera" ).transform );
					m_rigid.AddForce( m_trans.forward * 5000f, ForceMode.Force );
				}
				fFadeoutTime = 1.0f; // 빨리 없어짐.
			}
			else
			{
				if ( m_ragdoll != null)
				{
					m_rigid.constraints = RigidbodyConstraints.None;
					print("OK");
					GetComponent<Animator>().enabled = false;
					m_ragdoll.SetActive(true);
					m_ragdoll.GetComponent<Rigidbody>().AddForce((-m_trans.forward + Vector3.up)* 10000f);
				}
				else
					m_rigid.AddForce( (-m_trans.forward + Vector3.up) * Random.Range(2000, 7000), ForceMode.Force ); // 보통 날아감.
			}
		}

		// Process_Attack and MakeShot treat Untagged objects as dead and drop them as targets.
		this.gameObject.tag = "Untagged"; // wave manager에서 계산에서 제거.
		
		// enemy Manager에게 체크 카운트.
		if( m_bEnemy == true && dieType != 20001 ) // 일반 몬스터는 보상 획득.
		{
			//Reward
			csSingleton < CurrentData >.instance.AddMonsterReward ( m_stats.m_reward );
			if( GameObject.FindGameObjectWithTag("Player") )
			{
				GameObject.FindGameObjectWithTag("Player").SendMessage("AddExp", m_stats.m_myExp); // 주인공 경험치 상승.
			}
			else if( GameObject.FindGameObjectWithTag("WaitContinue") )
			{
				GameObject.FindGameObjectWithTag("WaitContinue").SendMessage("AddExp", m_stats.m_myExp); // 주인공 경험치 상승.
			}
				
			GameObject.FindGameObjectWithTag("EnemyManager").SendMessage("IncreaseKillCount", m_bIsBoss, SendMessageOptions.DontRequireReceiver);
		}

		if( m_bPlayerDie ) // 플레이어가 죽을 경우.
		{
			// Code 99999 removes the player's skill and destroys the player at once.
			if( dieType == 99999 ) // 가재 낙하.
			{
				if( GameObject.FindGameObjectWithTag("SkillButtonManager") )
					GameObject.FindGameObjectWithTag("SkillButtonManager").SendMessage("RemoveMySkill", m_trans);
				this.GetComponent<csCharBaseBehavior>().enabled = false;
				Destroy(this.gameObject);
				return;
			}

			// If TryContinue fails, the player fades out. If it succeeds, the object is retagged
			// WaitContinue so exp and sidekick messages still reach it, and TheEvilObject is told
			// SetNoDmg.
			if( !GameObject.FindGameObjectWithTag("GameSceneManager").GetComponent<csGameSceneManager>().TryContinue() )
			{
				if( GameObject.FindGameObjectWithTag("SkillButtonManager") )
					GameObject.FindGameObjectWithTag("SkillButtonManager").SendMessage("RemoveMySkill", m_trans);
				Destroy(this.gameObject, fFadeoutTime);
			}
			else
			{
				this.gameObject.tag = "WaitContinue";
				if( GameObject.FindGameObjectWithTag("TheEvilObject") )
					GameObject.FindGameObjectWithTag("TheEvilObject").SendMessage("SetNoDmg", true, SendMessageOptions.DontRequireReceiver);
				print("Wait Continue change TAG : " + this.gameObject.tag);
			}
		}
		else // 일반 몬스터 사망
		{
			Destroy (this.gameObject, fFadeoutTime);
			// ShowSoul runs halfway through the fade (0.75 seconds, or 0.5 seconds on a launch
			// death) while the object still exists.
			Invoke("ShowSoul", fFadeoutTime/2);
		}
		
		// Disabling the component stops Update and triggers OnDisable, which resets the renderers.
		this.GetComponent<csCharBaseBehavior>().enabled = false;
	}

	// 참조가 필요없을 때 삭제 처리 하기 위해..... 
	private void ShowSoul()
	{
		// The pool manager gets this transform before Destroy removes it.
		var poolManager = GameObject.FindGameObjectWithTag("PoolManager");
		if (poolManager != null)
		{
			poolManager.SendMessage("OnUnitDie", transform, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Bosses always take the bar. Others take it only when the global hp bar option is on or when
	/// they are the player; otherwise m_hpBar stays null.
	/// </summary>
	private void SetHpBar( GameObject hpbar )
	{
		// chapterMidboos, chapterFinal
		if( m_bIsBoss )
		{
			m_hpBar = hpbar.GetComponent<csHpBar>();
			m_hpBar.SetMyOwner(this.transform);
			OnChangeHpBar();
		}
		else // 적 또는 아군일 경우.
		{
			if( csSingleton<CurrentData>.instance.m_bUseHpBar == false && !this.CompareTag("Player") )
			{
				return;
			}
			
			m_hpBar = hpbar.GetComponent<csHpBar>();
			m_hpBar.SetMyOwner(this.transform);
			OnChangeHpBar();
		}
	}

	// Use UI to Show HpBar (VAT Effect)
	public void ShowHpBar()
	{
		if( m_bIsBoss )
		{
			if( m_hpBar )
			{
				m_hpBar.gameObject.SetActive(true);
			}
		}
		else // 적 또는 아군일 경우.
		{
			if( csSingleton<CurrentData>.instance.m_bUseHpBar == false && !this.CompareTag("Player") )
			{
				return;
			}
			
			if( m_hpBar )
			{
				m_hpBar.gameObject.SetActive(true);
			}
		}
	}

	private void SetName(string n)
	{
		m_name = n;
		// Also renames the GameObject, so the hierarchy and prints show the given name.
		this.name = n;
	}

	public void SetNameAndHpBar(string n, GameObject hpbar )
	{
		SetName(n);
		SetHpBar(hpbar);
	}
	
	public string GetName()
	{
		return m_name;
	}

	/// <summary>
	/// Passes current hp, max hp and damage to the bar; it returns early without stats, without a
	/// bar, or when the hp bar option hides this character.
	/// </summary>
	public void OnChangeHpBar()
	{
		if( m_bIsBoss )
		{
			if( !m_stats )
				return;
			if( m_hpBar == null )
				return;
			m_hpBar.OnChangeBar2 (m_stats.m_curHp, m_stats.m_maxHp, m_stats.m_dmg);
		}
		else // 적 또는 아군일 경우.
		{
			if( csSingleton<CurrentData>.instance.m_bUseHpBar == false && !this.CompareTag("Player") )
			{
				return;
			}
			
			if( !m_stats )
				return;
			if( m_hpBar == null )
				return;
			m_hpBar.OnChangeBar2 (m_stats.m_curHp, m_stats.m_maxHp, m_stats.m_dmg);
		}
	}

	public virtual bool OnStatusEffects(string order, float duration)
	{
		// An immune boss shows an effect 0.5 units above itself and reports failure.
		if( m_bIsBoss == true && m_bossImmuneTime > 0f )
		{
			GameObject immune = GameObject.Instantiate(Resources.Load("Prefabs/Effect_01/Boss/boss_immune_effect") as GameObject);
			immune.transform.position = m_trans.position + new Vector3(0f, 0.5f, 0f);
			return false;
		}

		if( order == "wizard01" )
		{
			// Cancelling first makes a fresh stun restart its duration instead of ending at the
			// earlier time.
			CancelInvoke("OnClearStatusEffects_Stun");
			m_anim.DoAnimation_Stun(true);
			m_bCanAttack = false;
			m_bCanMove = false;
			Invoke ("OnClearStatusEffects_Stun", duration);
		}
		// Any other order returns true without doing anything.
		return true;
	}

	protected void OnClearStatusEffects_Stun()
	{
		// Restarting the full cooldown stops an instant attack right after the stun.
		m_stats.m_curAtkCooltime = m_stats.m_atkCooltime;
		m_bCanAttack = true;
		m_bCanMove = true;
		m_anim.DoAnimation_Stun(false);
	}
	
	void Start20LvSkill(bool isFinished)
	{
		if (!isFinished)
		{
			m_anim.DoAnimation_20LvSkill();
		}
	}

	/// <summary>
	/// Lasts 7 seconds; calling it again restarts the timer.
	/// </summary>
	void Effect_MaxLvSkill_Shield()
	{
		m_bShildOn = true;
		GameObject effect = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/MagicShield") as GameObject);
		effect.transform.SetParent(this.transform);
		effect.transform.localPosition = Vector3.zero;
		
		// Only this skill's pending clear is cancelled; other skills' clears and a stun clear stay.
		CancelInvoke("OnClear_Shield");
		Invoke("OnClear_Shield", 7f);
	}

	void OnClear_Shield()
	{
		m_bShildOn = false;
	}

	void Effect_MaxLvSkill_Warrior()
	{
		print("Effect_ MaxLvSkill_Warrior : " + this.name);
		m_bWarriorSkill = true;
		// Scale 1.7 and a capsule radius of 0.1 last 7 seconds; OnClear_Warrior sets the fixed
		// values 1.2 and 0.15.
		m_trans.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		gameObject.GetComponent<CapsuleCollider>().radius = 0.1f;
		
		CancelInvoke("OnClear_Warrior");
		Invoke("OnClear_Warrior", 7f);
	}

	void OnClear_Warrior()
	{
		m_bWarriorSkill = false;
		m_trans.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		gameObject.GetComponent<CapsuleCollider>().radius = 0.15f;
	}

	void Effect_MaxLvSkill_Knight()
	{
		print("Effect_ MaxLvSkill_Knight : " + this.name);
		GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/MorningStar") as GameObject);
		obj.transform.position = m_trans.position;
		// The morning star gets this transform and a duration of 7.
		obj.GetComponent<csMorningStar>().Init_Morning_Star(m_trans, 7f);
	}

	void Effect_MaxLvSkill_Wizard02()
	{
		print("Effect_ MaxLvSkill_Wizard02 : " + this.name);
		// The effect is parented here and has no clear step.
		GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/IceMage20Lv") as GameObject);
		obj.transform.SetParent(transform);
		obj.transform.localPosition = Vector3.zero;
	}

	void OnClear_Wizard02()
	{
		// do nothing.
	}

	void Effect_MaxLvSkill_Rogue01()
	{
		// Allows 30 shuriken launches, one per MakeShot, while none is flying.
		m_shurikenCount = 30;
		m_bShurikenIsFlying = false;
	}

	void Effect_MaxLvSkill_Archer01()
	{
		m_bArcher01Skill = true;
		// A 0.05 second cooldown lasts 7 seconds; the clear restores m_ori_atkCooltime.
		m_stats.m_atkCooltime = 0.05f;

		if( m_archerEffect == null )
		{
			m_archerEffect = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/Archer01_20Skill_Effect") as GameObject);
			m_archerEffect.transform.SetParent(transform);
			m_archerEffect.transform.localPosition = Vector3.zero;
			m_archerEffect.transform.localEulerAngles = Vector3.zero;
		}

		CancelInvoke("OnClear_Archer01");
		Invoke("OnClear_Archer01", 7f);
	}

	void OnClear_Archer01()
	{
		m_bArcher01Skill = false;
		m_stats.m_atkCooltime = m_stats.m_ori_atkCooltime;

		if( m_archerEffect != null )
		{
			Destroy(m_archerEffect);
		}
	}

	void Effect_MaxLvSkill_Archer02()
	{
		m_bArcher02Skill = true;
		m_stats.m_bMirror_Archer02Skill = true;

		if( m_archerEffect == null )
		{
			m_archerEffect = GameObject.Instantiate(Resources.Load("Prefabs/MaxLvSkill/Archer02_20Skill_Effect") as GameObject);
			m_archerEffect.transform.SetParent(transform);
			m_archerEffect.transform.localPosition = Vector3.zero;
			m_archerEffect.transform.localEulerAngles = Vector3.zero;
		}

		// Speed doubles from the original value. A rescued sidekick's NavMeshAgent is updated too,
		// because it moves by the agent speed.
		m_stats.m_spd = m_stats.m_ori_spd * 2f;
		if( m_trans.CompareTag("Sidekick_Rescued") )
		{
			GetComponent<NavMeshAgent>().speed = m_stats.m_spd;
		}
		
		CancelInvoke("OnClear_Archer02");
		Invoke("OnClear_Archer02", 7f);
	}

	/// <summary>
	/// Public, unlike the other clear methods, so other code can end this skill early.
	/// </summary>
	public void OnClear_Archer02()
	{
		m_bArcher02Skill = false;
		m_stats.m_bMirror_Archer02Skill = false;
		m_stats.m_spd = m_stats.m_ori_spd;
		if( m_trans.CompareTag("Sidekick_Rescued") )
		{
			GetComponent<NavMeshAgent>().speed = m_stats.m_spd;
		}

		if( m_archerEffect != null )
		{
			Destroy(m_archerEffect);
		}
	}
}
