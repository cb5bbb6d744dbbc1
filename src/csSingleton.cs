using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One live instance of T: found in the scene, or made on a new object that survives scene loads.
/// </summary>
public class csSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = (T)Object.FindObjectOfType(typeof(T));
				if (m_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					m_instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return m_instance;
		}
	}

	protected virtual void Awake()
	{
		SceneManager.activeSceneChanged += OnActiveSceneChanged;
	}

	protected virtual void OnActiveSceneChanged(Scene s1, Scene s2)
	{
	}

	protected virtual void OnDestroy()
	{
		SceneManager.activeSceneChanged -= OnActiveSceneChanged;
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
}
