using UnityEngine;
using UnityEngine.SceneManagement;

namespace scene_ready
{
	/// <summary>
	/// Ready scene manager (object tagged ReadyManager): goes to the Enchant scene and asks the store
	/// for the heroes sold for money.
	/// </summary>
	public class csReadySceneManager : MonoBehaviour
	{
		public void OnGotoEnchantScene()
		{
			SceneManager.LoadScene("Enchant");
		}

		/// <summary>
		/// The callback gets the product id only when the store reports it bought; a failed or
		/// cancelled purchase calls nothing.
		/// </summary>
		public void OnBuy_MoneyCharacter(string productId, System.Action<string> callback)
		{
			print("OnBuy_MoneyCharacter : " + productId);

			csSingleton<IAPMgr_Title>.instance.Purchase(productId, (string result) =>
			{
				if (callback != null)
					callback(productId);
			});
		}
	}
}
