// Stand-in for Unity's engine (UnityEngine.SceneManagement: scenes are built by the host's sceneBuilder), not the real one.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name) { this.name = name ?? ""; }
		public string name { get; }
		public override string ToString() => name;
	}

	public static class SceneManager
	{
		static Scene s_active = new Scene("");
		static string s_pending;

		/// <summary>Raised after the old scene's objects are destroyed, before sceneBuilder builds the new one.</summary>
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		/// <summary>Set by the host: builds the named scene.</summary>
		public static Action<string> sceneBuilder;

		public static Scene GetActiveScene() => s_active;

		/// <summary>Done at the end of the current (or next) Engine.Step.</summary>
		public static void LoadScene(string sceneName) { s_pending = sceneName; }

		internal static void ProcessPending()
		{
			if (s_pending == null) return;
			string name = s_pending;
			s_pending = null;
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy) Engine.DestroyGameObject(go);
			Scene old = s_active;
			s_active = new Scene(name);
			try
			{
				activeSceneChanged?.Invoke(old, s_active);
				sceneBuilder?.Invoke(name);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void ResetState()
		{
			s_pending = null;
			s_active = new Scene("");
			activeSceneChanged = null;
		}
	}
}
