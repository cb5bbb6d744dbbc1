// Stand-in for the CN Controls plug-in (CnControls.CnInputManager: the virtual joystick's axes, set by the host), not the real one.
using System.Collections.Generic;

namespace CnControls
{
	public static class CnInputManager
	{
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }
		internal static void Reset() => s_axes.Clear();
	}
}
