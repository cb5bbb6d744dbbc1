/*
 * Reports ownership of a product from one of three static flags, picked by whether the purchase
 * code contains NOAD, 5th or 6th (checked in that order); any other code counts as not owned.
 */
using System;

public static class SRPG_StaticClass
{
	public static bool m_buyTest_NoAD = false;

	public static bool m_buyTest_5th;

	public static bool m_buyTest_6th;

	public static bool ConnectionIsAlive()
	{
		return true;
	}

	public static bool IsBuyThisProduct(string purchaseCode)
	{
		if (purchaseCode.Contains("NOAD"))
		{
			return m_buyTest_NoAD;
		}
		if (purchaseCode.Contains("5th"))
		{
			return m_buyTest_5th;
		}
		if (purchaseCode.Contains("6th"))
		{
			return m_buyTest_6th;
		}
		return false;
	}
}
