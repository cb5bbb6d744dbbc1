/*
 * Drives an enemy: picking whom to chase, walking there on a NavMeshAgent, stopping to attack, and
 * dropping rewards on death. InitEnemy fills the agent, animator and trigger radius that Start and
 * Update read, so it needs to run before Start. Each frame Update first handles the boss anger
 * state, then any global stop, the lightning pull and target checks, then either short evasive
 * steps near the target or chasing. The actual attack runs in the base class's Update. Targets are
 * chosen among the object tagged "TheEvilObject", the player and rescued sidekicks.
 */
using UnityEngine;
using UnityEngine.AI;

public class csEnemyAI : csCharBaseBehavior {
	[SerializeField]
	private GameObject m_targetToMove;

	private NavMeshAgent m_agent;

	private float m_radius;

	private int m_evade;

	/// <summary>
	/// Seconds left of a pull toward m_totemPos, set by ComeHere_Lightning.
	/// </summary>
	private float m_lightningDebuff;

	private Vector3 m_totemPos;

	private bool m_bJump;

	public GameObject m_immuneEffect;

	protected override void Start() {
		base.Start();
		this.m_agent.speed = this.m_stats.m_spd;
		this.m_rigid.useGravity = true;
	}

	/// <summary>
	/// Repeated calls are ignored once the die process has started. A reward item is rolled for
	/// every death type, and gold is dropped only when dieType is 20001.
	/// </summary>
	protected override void DieAndDestroy(int dieType = 0) {
		if (m_bDieProcess) {
			return;
		}

		if (dieType != 20001) {
			this.DropRewardItem();
		} else {
			this.DropRewardItem();
			this.DropGoldItem();
		}

		base.DieAndDestroy(0);
	}

	private void DropGoldItem() {
		GameObject dropItem = Instantiate(Resources.Load("Prefabs/DropReward/pfJustGold") as GameObject);
		dropItem.GetComponent<csDropGold>().InitGold(this.m_trans.position, string.Empty, this.m_stats.m_reward);
	}

	/// <summary>
	/// For each of the row's max drop attempts, the roll is 0 to 10000 inclusive and drops when at
	/// or below the row's chance. A chance of 10000 therefore always drops. The row's indexes are
	/// '_'-separated, so "5_7_9" picks one of the three uniformly.
	/// </summary>
	private void DropRewardItem() {
		string dropIndexes = csSingleton<TableManager>.instance.m_dropItemTable.Find_index("" + this.m_stats.m_dropItemTableIndex).dropIndexes;
		var dropMaxCount = int.Parse(csSingleton<TableManager>.instance.m_dropItemTable.Find_index("" + this.m_stats.m_dropItemTableIndex).maxDropCount);

		for (int count = 0; count < dropMaxCount; count++) {
			if (Random.Range(0, 10000 + 1) <= int.Parse(csSingleton<TableManager>.instance.m_dropItemTable.Find_index("" + this.m_stats.m_dropItemTableIndex).드랍확률만분율)) {
				string[] tableIndexes = dropIndexes.Split('_');
				var randomDropItemTableIndex = tableIndexes[Random.Range(0, tableIndexes.Length)];

				var dropItemPrefabName = csSingleton<TableManager>.instance.m_dropItems.Find_index(randomDropItemTableIndex).prefabName;
				GameObject dropItem = null;

				if (Resources.Load("Prefabs/DropReward/" + dropItemPrefabName) != null) {
					dropItem = Instantiate(Resources.Load("Prefabs/DropReward/" + dropItemPrefabName) as GameObject);
				}

				// Falls back to the default prefab when no prefab exists under the item's name.
				if (dropItem == null) {
					dropItem = Instantiate(Resources.Load("Prefabs/DropReward/pfDrop_Default") as GameObject);
				}
				dropItem.GetComponent<csDropParent>().InitRewardItem(this.m_trans.position, randomDropItemTableIndex);
			}
		}
	}

	/// <summary>
	/// Frees the Y axis and pushes the body back and up. After 0.5 s ClearMorning snaps it to y=0
	/// and refreezes Y. A pending reset is cancelled first so a second push gets its full 0.5 s.
	/// </summary>
	private void SetMorningJump() {
		this.CancelInvoke("ClearMorning");
		this.m_rigid.constraints = RigidbodyConstraints.FreezeRotation;
		base.GetComponent<Rigidbody>().AddForce(-this.m_trans.forward * 900f + this.m_trans.up * 3500f);
		base.Invoke("ClearMorning", 0.5f);
	}

	private void ClearMorning() {
		this.m_trans.position = new Vector3(this.m_trans.position.x, 0f, this.m_trans.position.z);
		this.m_rigid.constraints = (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY);
	}

	/// <summary>
	/// Returns null when there is no player. Any "TheEvilObject" takes priority over distance.
	/// Otherwise it returns the nearest of the player and rescued sidekicks, and the strict
	/// comparisons make a tie go to the player.
	/// </summary>
	private GameObject GetClosestPlayerCharacter() {
		if (!GameObject.FindGameObjectWithTag("Player")) {
			return null;
		}
		if (GameObject.FindGameObjectWithTag("TheEvilObject")) {
			return GameObject.FindGameObjectWithTag("TheEvilObject");
		}
		float closestDist = Vector3.Distance(GameObject.FindGameObjectWithTag("Player").transform.position, this.m_trans.position);
		float playerDist = closestDist;

		GameObject[] rescued = GameObject.FindGameObjectsWithTag("Sidekick_Rescued");
		int closestIndex = 0;
		for (int i = 0; i < rescued.Length; i++) {
			float dist = Vector3.Distance(rescued[i].transform.position, this.m_trans.position);
			if (closestDist > dist) {
				closestDist = dist;
				closestIndex = i;
			}
		}
		if (closestDist < playerDist) {
			return rescued[closestIndex];
		}
		return GameObject.FindGameObjectWithTag("Player");
	}

	public void InitEnemy(bool isBoss) {
		this.m_bIsBoss = isBoss;
		this.m_targetToMove = this.GetClosestPlayerCharacter();
		// A missing agent schedules destruction, but the method continues, so the lookups below
		// still run this frame.
		if (!base.GetComponent<NavMeshAgent>()) {
			Object.Destroy(base.gameObject);
		}
		this.m_agent = base.GetComponent<NavMeshAgent>();
		this.m_anim = base.GetComponent<csAnimator>();
		// Kept so ShotHitBackgroundObject can restore the trigger radius after shrinking it.
		this.m_radius = base.GetComponent<SphereCollider>().radius;
	}

	private void OnTriggerEnter(Collider c) {
		// Once a target is locked, new overlaps are ignored.
		if (this.m_curTarget != null) {
			return;
		}
		if (c.CompareTag("Player") || c.CompareTag("Sidekick_Rescued") || c.CompareTag("TheEvilObject"))
        {
			// Only capsule colliders count, so other colliders on those objects do not trigger
			// targeting.
			if (c is CapsuleCollider) {
				if (this.IsInsight(c.gameObject)) {
					this.m_curTarget = c.gameObject.transform;
				} else {
					m_trans.LookAt(c.transform);
                    // The sphere trigger is switched off for 0.5 s after turning toward an unseen
                    // target, so the overlap can be picked up again when TriggerReset re-enables
                    // it.
                    GetComponent<SphereCollider>().enabled = false;
					this.CancelInvoke("TriggerReset");
					this.Invoke("TriggerReset", 0.5f);
				}
			}
		}
	}

	private void TriggerReset() {
		base.GetComponent<SphereCollider>().enabled = true;
	}

	/// <summary>
	/// Update pulls the enemy toward the totem at 1 unit per second with its agent off, for 0.75 s.
	/// </summary>
	private void ComeHere_Lightning(Vector3 totemPos) {
		this.m_totemPos = totemPos;
		this.m_lightningDebuff = 0.75f;
	}

	/// <summary>
	/// Sends the enemy walking to the given point at speed 4 and destroys it one second later.
	/// </summary>
	private void RunFools(Vector3 home) {
		this.m_agent.enabled = true;
		this.m_agent.SetDestination(home);
		this.m_agent.speed = 4f;
		Object.Destroy(base.gameObject, 1f);
	}

	private void AddImmuneEffect(bool turnOn) {
		if (!m_immuneEffect) {
			print("경고 : 이 보스는 이뮨이펙트가 없는지 체크해줘요");
			return;
		}

		m_immuneEffect.SetActive(turnOn);
	}

	protected override void Update() {
		this.Process_HitColorAnimation();

		// A boss becomes angry when its skill cooldown runs out. Every frame while angry it clears
		// stuns, resets the attack cooldown and removes curse holds; its immune time counts down
		// from the moment it turns angry.
		if (this.m_bIsBoss) {
			if (this.m_bossImmuneTime > 0f) {
				this.m_bossImmuneTime -= Time.deltaTime;
				if (this.m_bossImmuneTime <= 0f) {
					AddImmuneEffect(false);
				}
			}

            this.m_stats.m_bossCurSkillCooltime -= Time.deltaTime;
            if (!this.m_bAngryBoss && this.m_stats.m_bossCurSkillCooltime < 0f)
            {
                this.m_bAngryBoss = true;
				m_bossImmuneTime = 5f;
				AddImmuneEffect(true);
			}

			if (this.m_bAngryBoss) {
				this.OnClearStatusEffects_Stun();
				this.m_stats.m_curAtkCooltime = 0f;

				csBuff_CurseHold[] whatClearComponents = this.GetComponentsInChildren<csBuff_CurseHold>();
				for (int i = 0; i < whatClearComponents.Length; i++) {
					whatClearComponents[i].BossClearThisDebuff();
				}
			}
		}

		// While the global stop is on, the agent is off and all movement is skipped. The boss
		// timers above still run.
		if (csSingleton<CurrentData>.instance.m_bEnemyStop) {
			this.m_agent.enabled = false;
			return;
		}
		this.m_agent.enabled = true;

		if (this.m_bJump) {
			return;
		}

		if (this.m_lightningDebuff > 0f) {
			this.m_lightningDebuff -= Time.deltaTime;
			this.m_trans.position = Vector3.MoveTowards(this.m_trans.position, this.m_totemPos, Time.deltaTime * 1f);
			this.m_agent.enabled = false;
			return;
		} else {
			this.m_agent.enabled = true;
		}

		// The null check re-picks a target, and the implicit bool check catches destroyed objects
		// that still compare unequal to null.
		if (this.m_targetToMove == null) {
			this.m_targetToMove = this.GetClosestPlayerCharacter();
			return;
		}
		if (!this.m_targetToMove) {
			return;
		}

		// A target without a capsule collider is dropped and a new one picked.
		if (!this.m_targetToMove.GetComponent<CapsuleCollider>()) {
			this.m_targetToMove = this.GetClosestPlayerCharacter();
			return;
		}
		if (!this.m_stats || !this.m_anim) {
			return;
		}
		if (!this.m_bCanMove) {
			this.m_agent.enabled = false;
			return;
		}
		// With a locked target, coming within 0.3 starts a random evasive step of 0.5 to the
		// right, left or back. Random.Range with ints excludes 4, so the step is 1 to 3. The enemy
		// waits until the agent is within 0.2 of that point.
		if (this.m_curTarget) {
			if (this.m_evade > 0) {
				if (this.m_agent.remainingDistance <= 0.2f) {
					this.m_evade = 0;
				}
				return;
			} else {
				if (Vector3.Distance(this.m_trans.position, this.m_curTarget.position) <= 0.3f) {
					this.m_evade = Random.Range(1, 4);
					this.m_agent.enabled = true;
					this.m_anim.ChangeAnimation("run");
					switch (this.m_evade) {
					case 1:
						this.m_agent.SetDestination(this.m_trans.position + this.m_trans.right * 0.5f);
						break;
					case 2:
						this.m_agent.SetDestination(this.m_trans.position - this.m_trans.right * 0.5f);
						break;
					case 3:
						this.m_agent.SetDestination(this.m_trans.position - this.m_trans.forward * 0.5f);
						break;
					}
					return;
				}
				this.m_evade = 0;
			}
		}
		base.Update();
		// With a target locked, the enemy faces it and stands still. Otherwise it runs toward the
		// chase target and locks it when FindTarget succeeds.
		if (this.m_curTarget) {
			this.m_trans.LookAt(this.m_curTarget);
			this.m_agent.enabled = false;
			this.m_anim.ChangeAnimation("idle");
		} else {
			this.m_anim.ChangeAnimation("run");
			this.m_agent.enabled = true;
			this.FindTarget();
			this.m_agent.SetDestination(this.m_targetToMove.transform.position);
		}
	}

	/// <summary>
	/// When a shot hits the scenery while the enemy is still chasing the closest character, range
	/// and trigger radius shrink by a quarter, for example 4 to 3, so it closes in. Otherwise it
	/// switches target. A false argument restores both to the radius stored at InitEnemy.
	/// </summary>
	protected override void ShotHitBackgroundObject(bool bTrue) {
		base.ShotHitBackgroundObject(bTrue);
		if (bTrue) {
			if (this.m_targetToMove == this.GetClosestPlayerCharacter()) {
				this.m_stats.m_range_dist = this.m_stats.m_range_dist * 0.75f;
				base.GetComponent<SphereCollider>().radius = this.m_stats.m_range_dist;
			} else {
				this.m_targetToMove = this.GetClosestPlayerCharacter();
			}
		} else {
			this.m_stats.m_range_dist = this.m_radius;
			base.GetComponent<SphereCollider>().radius = this.m_radius;
		}
	}

	private void RepairRadius() {
		base.GetComponent<SphereCollider>().radius = this.m_radius;
	}

	/// <summary>
	/// Locks the chase target only when it is within attack range and in sight.
	/// </summary>
	private void FindTarget() {
		if (this.m_stats.m_range_dist >= Vector3.Distance(this.m_targetToMove.transform.position, this.m_trans.position) && this.IsInsight(this.m_targetToMove)) {
			this.m_curTarget = this.m_targetToMove.transform;
		}
	}

	/// <summary>
	/// Forces both the chase target and the attack target to the given object.
	/// </summary>
	public void SetFakeTaunted(Transform victim) {
		this.m_targetToMove = victim.gameObject;
		this.m_curTarget = victim;
	}

	/// <summary>
	/// Retagging makes this enemy eligible as a target for other enemies' GetClosestPlayerCharacter
	/// and OnTriggerEnter.
	/// </summary>
	private void SetFakeTauntTarget() {
		base.gameObject.tag = "Sidekick_Rescued";
	}
}
