// Stand-in for the cakeslice Outline effect plug-in (cakeslice.Outline: holds its colour index), not the real one.
namespace cakeslice
{
	public class Outline : UnityEngine.MonoBehaviour
	{
		public int color;
	}
}
