// Stand-in for the DOTween plug-in (DG.Tweening.DOTweenAnimation), not the real one: it only records that its tween played.
namespace DG.Tweening
{
	using UnityEngine;

	public class DOTweenAnimation : MonoBehaviour
	{
		/// <summary>How many times DOPlay started the tween.</summary>
		public int playCount;
		public bool isPlaying;

		public void DOPlay()
		{
			playCount++;
			isPlaying = true;
		}
	}
}
