using UnityEngine.SceneManagement;

public class BootTests : GameTest
{
	[Fact]
	public void Boot_LoadsEveryTableAndReachesReady()
	{
		Assert.Equal("Ready", SceneManager.GetActiveScene().name);
		TableManager tm = csSingleton<TableManager>.instance;
		Assert.Equal("오우거", tm.m_enemyStat.Find_ClassIndex("101").className);
	}
}
