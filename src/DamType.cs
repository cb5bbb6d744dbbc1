/// <summary>
/// Marker codes sent as the amount of GetDamage; csCharBaseBehavior.GetDamage turns each into a
/// value from the target's own stats.
/// </summary>
public class DamType
{
	public enum TYPE
	{
		// A fixed hit of 10 % of max HP: the penalty while the time limit is exceeded.
		TimeAttackExceed = 10002,
		// One tick of healing: the global tick heal plus the unit's own item tick heal.
		Heal = 10004,
	}
}
