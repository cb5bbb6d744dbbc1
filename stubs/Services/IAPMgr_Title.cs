// Stand-in for the store (in-app purchases, IAPMgr_Title).
// It is not the real one: there is no store here, so nothing is ever bought through it. Every
// receipt check answers "not bought" and every purchase fails, unless a test itself records a
// purchase with RecordPurchaseForTest.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPMgr_Title : csSingleton<IAPMgr_Title>
{
	// Product ids recorded by a test's own call; empty in the game.
	private List<string> m_receipts = new List<string>();

	/// <summary>
	/// Whether the product has been bought: only a purchase recorded by a test counts.
	/// </summary>
	public bool CheckReceipt(string productId)
	{
		return m_receipts.Contains(productId);
	}

	/// <summary>
	/// Asks the store to buy the product. There is no store, so the purchase fails: it is logged
	/// and onDone is never called.
	/// </summary>
	public void Purchase(string productId, Action<string> onDone)
	{
		Debug.LogWarning("store not available : purchase of " + productId + " failed");
	}

	/// <summary>
	/// For tests only: records the product as bought, so CheckReceipt answers true for it.
	/// </summary>
	public void RecordPurchaseForTest(string productId)
	{
		if (!m_receipts.Contains(productId))
		{
			m_receipts.Add(productId);
		}
		print("purchase recorded for test : " + productId);
	}
}
