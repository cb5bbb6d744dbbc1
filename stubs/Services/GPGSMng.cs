// Stand-in for the games service (Google Play Games Services achievements, GPGSMng).
// It is not the real one: nothing is sent anywhere; the reported ids are kept here and logged.
using System.Collections.Generic;

public class GPGSMng : csSingleton<GPGSMng>
{
	public List<string> m_reportedAchievements = new List<string>();

	public void ReportAchievement(string id)
	{
		m_reportedAchievements.Add(id);
		print("achievement reported : " + id);
	}
}
