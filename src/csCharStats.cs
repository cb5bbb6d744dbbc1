/*
 * Holds one character's combat numbers and rebuilds them from the stat tables, for both
 * player-side characters and enemies. InitStats_Player and InitStats_Enemy fill the fields from
 * the table row for a class, and the player version copies the table values into the m_ori_*
 * baseline. CalcMyNewStats then recomputes max HP and damage as baseline plus item bonuses plus,
 * for the "Player" tag, the global percentages. AddorRemoveItemEffect and AddExp change their
 * inputs and call it again, while ModifySidekickEnchant rebuilds from the baseline with enchant
 * deltas. The shared CurrentData singleton receives tick-heal totals and display strings.
 */
using System.Globalization;
using UnityEngine;

public class csCharStats : MonoBehaviour {
	public string m_classname;

	public int m_level;
	public float m_spd;

	public int m_maxHp;

	public int m_curHp;

	public int m_dmg;
	public float m_atkCooltime;

	/// <summary>
	/// Not changed here; csEnemyAI sets it to 0 each frame while a boss is angry.
	/// </summary>
	public float m_curAtkCooltime;
	public float m_range_angle;
	public float m_range_dist;
	/// <summary>
	/// For player-side characters, the experience needed to level, taken from the level row. For
	/// enemies, the experience the table lists for defeating them.
	/// </summary>
	public int m_myExp;

	public string m_atk_prefabName;
	public string m_atk_effectName;

	public string m_attackStyle;
	public int m_attackStyleValue;

	public bool m_bHealer;

	public int m_reward;
	public int m_dropItemTableIndex;

	/// <summary>
	/// Set to 1 by default and to 3 by InitStats_Enemy when the class index is above 100.
	/// </summary>
	public int m_monsterRank = 1;

	public bool m_bMirror_Archer02Skill;

	/// <summary>
	/// Baseline values from the table, without item or global bonuses. CalcMyNewStats and
	/// ModifySidekickEnchant start from these, so repeated recomputes never compound.
	/// </summary>
	public float m_ori_spd;
	public int m_ori_maxHp;

	public int m_ori_dmg;
	public float m_ori_atkCooltime;
	public float m_ori_range_angle;
	public float m_ori_range_dist;

	/// <summary>
	/// This character's share of the tick heal also summed into CurrentData.isThereSomeTickheal.
	/// SidekickHasDie subtracts this share back.
	/// </summary>
	public int m_myTickHeal;

	public int m_curExp;
	/// <summary>
	/// Running totals of item bonuses. Removing an item passes a negative value through
	/// AddorRemoveItemEffect.
	/// </summary>
	public int m_item_atk;
	public int m_item_maxHp;

	/// <summary>
	/// Stays 1 for non-bosses. InitStats_Enemy replaces it from the difficulty row for bosses.
	/// </summary>
	public float m_bossSkillDmgFactor = 1f;
	public float m_bossHpFactor = 1f;

	private void OnDestroy() {
	}

	private void SidekickHasDie() {
		csSingleton<CurrentData>.instance.isThereSomeTickheal -= this.m_myTickHeal;
	}

	/// <summary>
	/// Max HP and damage are always rebuilt from baseline plus item totals, so calling this after
	/// any change is idempotent. The global percentages use integer math. For example, with damage
	/// 150 and atkPercent 20, the result is 150 + 150*20/100 = 180, and fractions are truncated.
	/// Current HP is only clamped down, never raised, so a max-HP gain leaves the character below
	/// full.
	/// </summary>
	private void CalcMyNewStats(bool bLog = true) {
		this.m_maxHp = this.m_ori_maxHp + this.m_item_maxHp;
		this.m_dmg = this.m_ori_dmg + this.m_item_atk;

		if (base.CompareTag("Player")) {
			this.m_dmg += this.m_dmg * csSingleton<CurrentData>.instance.globalStat_atkPercent / 100;
			this.m_maxHp += this.m_maxHp * csSingleton<CurrentData>.instance.globalStat_maxHpPercent / 100;
		}

		if (this.m_curHp > this.m_maxHp) {
			this.m_curHp = this.m_maxHp;
		}

		this.SendMessage("OnChangeHpBar", SendMessageOptions.DontRequireReceiver);

		// The #,### format inserts current-culture group separators, so 12345 becomes "12,345"
		// under an English culture.
		csSingleton<CurrentData>.instance.last_CharacterHp = string.Format("{0:#,###}", m_maxHp);
		csSingleton<CurrentData>.instance.last_CharacterLevel = m_level.ToString();
		csSingleton<CurrentData>.instance.last_CharacterDmg = string.Format("{0:#,###}", m_dmg);
	}

	/// <summary>
	/// Category matching is case-sensitive, so only the listed spellings apply. Any other category
	/// changes nothing but still triggers a recompute. The type argument is not read.
	/// </summary>
	public void AddorRemoveItemEffect(string category, string type, int value) {
		switch (category) {
		case "maxhp":
		case "maxHp":
			this.m_item_maxHp += value;
			break;
		case "tickHeal":
		case "tickheal":
			m_myTickHeal += value;
			csSingleton<CurrentData>.instance.isThereSomeTickheal += value;
			break;
		case "atk":
			this.m_item_atk += value;
			break;
		}

		this.CalcMyNewStats(true);
	}

	/// <summary>
	/// A level-up needs the total to exceed m_myExp, not just reach it. The percentage bonus is
	/// applied with integer math: 55 exp at 10% gives 55 + 5 = 60.
	/// </summary>
	public void AddExp(int exp) {
		if (m_classname == "rogue's mirror") {
			return;
		}

		int newExp = exp + exp * csSingleton<CurrentData>.instance.globalStat_xpPercent / 100;
		this.m_curExp += newExp;

		if (this.m_curExp > this.m_myExp) {
			this.m_level++;

			// The level is incremented before this check. Reaching 25 therefore returns without
			// reloading stats, playing the effect, or recomputing.
			if (this.m_level >= 25) {
				return;
			}

			GameObject lvUpEffect = Object.Instantiate(Resources.Load("Prefabs/Etc/LvUpEffect") as GameObject);
			lvUpEffect.transform.parent = base.transform;
			lvUpEffect.transform.localPosition = Vector3.zero;

			// Each stat repeats the same lookup: all rows for the class, then the row whose level
			// string equals the new level. int.Parse and float.Parse throw if the table cell is
			// not a number.
			this.m_maxHp = int.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).체력);

			this.m_dmg = int.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격력);

			this.m_atkCooltime = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격쿨타임, CultureInfo.InvariantCulture);
			this.m_spd = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).이동속도, CultureInfo.InvariantCulture);

			this.m_range_dist = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격길이, CultureInfo.InvariantCulture);
			this.m_range_angle = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격범위, CultureInfo.InvariantCulture);

			this.m_myExp = int.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).필요레벨업경험치);
			this.m_atk_prefabName = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).발사체프리팹;
			this.m_atk_effectName = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).발사체타격효과;

			// The new table values become the baseline before the item and global bonuses are
			// re-added by CalcMyNewStats.
			this.m_ori_spd = this.m_spd;
			this.m_ori_maxHp = this.m_maxHp;
			this.m_ori_dmg = this.m_dmg;
			this.m_ori_atkCooltime = this.m_atkCooltime;
			this.m_ori_range_angle = this.m_range_angle;
			this.m_ori_range_dist = this.m_range_dist;

			// A character with this flag runs at twice its table speed after every level-up.
			if (this.m_bMirror_Archer02Skill) {
				this.m_spd = this.m_ori_spd * 2f;
			}

			this.CalcMyNewStats(true);
		}
	}

	/// <summary>
	/// The order argument only matters when it is "addAtkBoundary", which builds the attack
	/// collider from the range values just loaded.
	/// </summary>
	public void InitStats_Player(string cn, int lv, string order) {
		this.m_classname = cn;
		this.m_level = lv;
		this.m_maxHp = int.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).체력);
		this.m_curHp = this.m_maxHp;
		this.m_dmg = int.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격력);
		this.m_atkCooltime = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격쿨타임, CultureInfo.InvariantCulture);
		this.m_spd = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).이동속도, CultureInfo.InvariantCulture);
		this.m_range_dist = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격길이, CultureInfo.InvariantCulture);
		this.m_range_angle = float.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).공격범위, CultureInfo.InvariantCulture);
		this.m_myExp = int.Parse(csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).필요레벨업경험치);
		this.m_atk_prefabName = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).발사체프리팹;
		this.m_atk_effectName = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).발사체타격효과;
		// Only the exact string "TRUE" turns healing on. Any other value leaves m_bHealer as it
		// was.
		if (csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(this.m_classname).Find(x => x.레벨.Equals(this.m_level.ToString())).아군힐 == "TRUE") {
			this.m_bHealer = true;
		}
		if (order == "addAtkBoundary") {
			this.AddAtkBoundary(0);
		}

		this.m_attackStyleValue = 0;
		// The baseline is captured before CalcMyNewStats. Otherwise item and global bonuses would
		// be folded into it and counted twice on the next recompute.
		this.m_ori_spd = this.m_spd;
		this.m_ori_maxHp = this.m_maxHp;
		this.m_ori_dmg = this.m_dmg;
		this.m_ori_atkCooltime = this.m_atkCooltime;
		this.m_ori_range_angle = this.m_range_angle;
		this.m_ori_range_dist = this.m_range_dist;
		this.CalcMyNewStats(false);
		// Set again after the recompute because CalcMyNewStats can raise max HP with global
		// bonuses but only ever lowers current HP.
		this.m_curHp = this.m_maxHp;
	}

	/// <summary>
	/// Enemy stats come from the class row, not per level. The wave level is stored only as
	/// m_level. The difficulty row of the boss rules table then scales HP and damage by boss or
	/// regular multipliers.
	/// </summary>
	public void InitStats_Enemy(string cn, int waveLv, string order, bool isBoss) {
		this.m_classname = cn;
		this.m_level = waveLv;

		this.m_monsterRank = 1;

		int rankCheck = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.Find_className(cn).ClassIndex);
		if (rankCheck > 100) {
			this.m_monsterRank = 3;
		}

		this.m_maxHp = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).체력);
		this.m_curHp = this.m_maxHp;
		this.m_dmg = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).공격력);
		this.m_atkCooltime = float.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).공격쿨타임, CultureInfo.InvariantCulture);
		this.m_spd = float.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).이동속도, CultureInfo.InvariantCulture);
		this.m_range_dist = float.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).공격길이, CultureInfo.InvariantCulture);
		this.m_range_angle = float.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).공격범위, CultureInfo.InvariantCulture);
		this.m_myExp = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).기본퇴치경험치);
		this.m_atk_prefabName = csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).발사체프리펩;
		this.m_atk_effectName = csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).피격이펙트;

		this.m_reward = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.Find_className(this.m_classname).기본퇴치골드);
		this.m_dropItemTableIndex = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.Find_className(this.m_classname).기본퇴치아이템);

		this.m_attackStyle = csSingleton<TableManager>.instance.m_enemyStat.Find_className(this.m_classname).공격타입;
		// A "-" in the attack type column means no value to parse, so the value is left at 0.
		if (this.m_attackStyle != "-") {
			this.m_attackStyleValue = int.Parse(csSingleton<TableManager>.instance.m_enemyStat.Find_className(this.m_classname).공격타입값);
		} else {
			this.m_attackStyleValue = 0;
		}

		if (order == "addAtkBoundary") {
			this.AddAtkBoundary(1);
		}

		// Reset first so a reused component that was a boss does not keep an old factor.
		this.m_bossSkillDmgFactor = 1f;
		if (isBoss) {
			this.m_bossSkillDmgFactor = float.Parse(csSingleton<TableManager>.instance.m_bossRuler.Find_난이도(csSingleton<CurrentData>.instance.m_curDifficult.ToString()).보스_스킬효과치, CultureInfo.InvariantCulture);
			this.m_bossSkillCooltime = float.Parse(csSingleton<TableManager>.instance.m_bossRuler.Find_난이도(csSingleton<CurrentData>.instance.m_curDifficult.ToString()).보스_스킬쿨타임, CultureInfo.InvariantCulture);
			this.m_bossHpFactor = float.Parse(csSingleton<TableManager>.instance.m_bossRuler.Find_난이도(csSingleton<CurrentData>.instance.m_curDifficult.ToString()).보스_HP배수, CultureInfo.InvariantCulture);
			// The boss starts with a full skill cooldown, which csEnemyAI.Update counts down to
			// trigger its angry state.
			this.m_bossCurSkillCooltime = this.m_bossSkillCooltime;

			// Casting truncates, so 1000 HP at a 1.5 multiplier becomes 1500, and 333 at 1.5
			// becomes 499.
			this.m_maxHp = (int)(this.m_maxHp * this.m_bossHpFactor);
			this.m_curHp = this.m_maxHp;
			this.m_dmg = (int)(this.m_dmg * float.Parse(csSingleton<TableManager>.instance.m_bossRuler.Find_난이도(csSingleton<CurrentData>.instance.m_curDifficult.ToString()).보스_공격력배수, CultureInfo.InvariantCulture));
			this.m_bossSkill_prefabName = csSingleton<TableManager>.instance.m_enemyStat.FindAll_className(this.m_classname).Find(x => x.className.Equals(this.m_classname)).보스전용_스킬프리팹;
		} else {
			this.m_maxHp = (int)(this.m_maxHp * float.Parse(csSingleton<TableManager>.instance.m_bossRuler.Find_난이도(csSingleton<CurrentData>.instance.m_curDifficult.ToString()).잡몹_HP배수, CultureInfo.InvariantCulture));
			this.m_curHp = this.m_maxHp;
			this.m_dmg = (int)(this.m_dmg * float.Parse(csSingleton<TableManager>.instance.m_bossRuler.Find_난이도(csSingleton<CurrentData>.instance.m_curDifficult.ToString()).잡몹_공격력배수, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Order 0 (players) also attaches a scaled child prefab chosen by the angle, for example
	/// "Collider_Atk_90" for 90 degrees, scaled uniformly by the range distance. Both orders add a
	/// trigger sphere whose radius equals the range distance. Each call adds a new SphereCollider.
	/// </summary>
	private void AddAtkBoundary(int order = 0) {
		if (order == 0) {
			string colliderName = "Collider_Atk_" + this.m_range_angle.ToString();
			GameObject atkCollider = Object.Instantiate(Resources.Load("Prefabs/Collider/" + colliderName) as GameObject);
			atkCollider.transform.SetParent(base.transform);
			atkCollider.transform.localScale = new Vector3(this.m_range_dist, this.m_range_dist, this.m_range_dist);
			atkCollider.transform.localPosition = Vector3.zero;
		}
		base.gameObject.AddComponent<SphereCollider>();
		base.gameObject.GetComponent<SphereCollider>().isTrigger = true;
		base.gameObject.GetComponent<SphereCollider>().radius = this.m_range_dist;
	}

	/// <summary>
	/// Every call restarts from the baseline, so enchant deltas replace earlier ones instead of
	/// stacking. Item and global bonuses are not re-added here, and range distance is not reset.
	/// </summary>
	public void ModifySidekickEnchant(bool isInBattle, int modHp, int modAngle, int modAtk, float modSpd, float modAtkSpd) {
		this.m_spd = this.m_ori_spd;
		this.m_maxHp = this.m_ori_maxHp;
		this.m_dmg = this.m_ori_dmg;
		this.m_atkCooltime = this.m_ori_atkCooltime;
		this.m_range_angle = this.m_ori_range_angle;

		// Max HP has a floor of 10. Outside battle the character is also healed to full.
		this.m_maxHp = Mathf.Max(10, this.m_maxHp + modHp);
		if (!isInBattle) {
			this.m_curHp = this.m_maxHp;
		}

		this.m_dmg += modAtk;

		// A positive modAtkSpd shortens the cooldown, with a floor of 0.2. For example, 0.5 minus
		// 0.4 gives 0.1, which is raised to 0.2.
		this.m_atkCooltime = Mathf.Max(0.2f, this.m_atkCooltime - modAtkSpd);
		this.m_spd += modSpd;

		// The angle is clamped to the range 10 to 160. For example, 150 plus 20 gives 170, which
		// becomes 160.
		this.m_range_angle += modAngle;
		if (this.m_range_angle <= 10f) {
			this.m_range_angle = 10f;
		}
		if (this.m_range_angle >= 160f) {
			this.m_range_angle = 160f;
		}
	}

	public float m_bossSkillCooltime;

	public float m_bossCurSkillCooltime;

	public string m_bossSkill_prefabName;
}
