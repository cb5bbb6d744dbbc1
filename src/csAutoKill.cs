/*
 * Destroys its own GameObject 지속시간 seconds after Awake and, on destruction, runs an optional
 * stored callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// 일정시간이 지나면 파괴됨.
/// </summary>
public class csAutoKill : MonoBehaviour
{
    public float 지속시간;
    UnityAction m_func;

    private void Awake()
    {
        m_func = null;
        // The delay is read once in Awake, so it must be set before this object wakes.
        Destroy(gameObject, 지속시간);
    }

    private void OnDestroy()
    {
        if (m_func != null) m_func();
    }

    private void SetCallbackBuffDone(UnityAction func)
    {
        m_func = func;
    }
}
