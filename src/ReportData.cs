using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Running damage totals per class name, as GetDamage reports them (heals come in negative).
/// </summary>
public class ReportData : csSingleton<ReportData>
{
	public Dictionary<string, int> m_deal = new Dictionary<string, int>();

	public void AddDeal(string className, int dmg)
	{
		// A null class name (a unit without stats yet) is kept under the empty name.
		if (className == null)
		{
			className = string.Empty;
		}

		int sum;
		m_deal.TryGetValue(className, out sum);
		m_deal[className] = sum + dmg;
	}
}
