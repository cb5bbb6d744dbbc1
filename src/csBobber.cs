/*
 * Rocks the object about its local Z axis between -25 and +25 degrees, sweeping 100 degrees per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class csBobber : MonoBehaviour
{
    Transform m_tran;
    void Awake()
    {
        m_tran = transform;
    }
    void Update()
    {
        // PingPong gives 0 to 50 and back over two seconds; subtracting 25 below centres it, so at
        // 0.25s the angle is 0.
        float value = Mathf.PingPong(Time.time * 100, 50);

        m_tran.localEulerAngles = new Vector3(m_tran.localEulerAngles.x, 0, (value - 25f));
    }
}
