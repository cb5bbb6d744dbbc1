/*
 * Checks that booting ends in the Ready scene with the tables loaded, then reads one known value
 * back through each table's lookup to confirm that the rows and the named columns were filled.
 */
using UnityEngine.SceneManagement;

public class BootTests : GameTest
{
	[Fact]
	public void Boot_LoadsEveryTableAndReachesReady()
	{
		Assert.Equal("Ready", SceneManager.GetActiveScene().name);
		Assert.Contains("tables loaded.", Log.ToString());
		TableManager tm = csSingleton<TableManager>.instance;
		Assert.Equal("오우거", tm.m_enemyStat.Find_ClassIndex("101").className);
		// Finds by column on the loaded rows of the other tables.
		Assert.Equal(24, tm.m_playerStat.FindAll_클래스("워리어").Count);
		// FindAll_클래스 returns every level row of the class; cells stay strings, so the level and
		// the HP are compared as text.
		Assert.Equal("260", tm.m_playerStat.FindAll_클래스("워리어").Find(x => x.레벨 == "2").체력);
		Assert.Equal("TRUE", tm.m_playerStat.Find_클래스("힐러").아군힐);
		Assert.Equal("2", tm.m_bossRuler.Find_난이도("2").보스_HP배수);
		Assert.Equal(2, tm.m_operation.FindAll_Timeline("2").Count);
		Assert.Equal("maxHp", tm.m_dropItems.Find_index("2").category);
		Assert.Equal("10000", tm.m_dropItemTable.Find_codeName("boss").드랍확률만분율);
		Assert.Equal("2500", tm.m_productData.Find_productID_google("sr_sidekick_slot_5th").price);
		Assert.Equal("1500", tm.m_missionObjectTable.Find_등장회차("2").HP);
		// GetAt is by row position, not by any column.
		Assert.Equal("워리어", tm.m_charBuyTable.GetAt(5).클래스);
		Assert.Equal("골드", tm.m_charBuyTable.Find_클래스("마법사02").정의);
	}
}
