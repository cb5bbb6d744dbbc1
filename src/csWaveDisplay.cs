/*
 * Shows a "Wave #n" banner by moving this object. ShowWave sets the text, places it at x=-220 and
 * restarts Slideself, which eases it toward x=100 for half a second, holds it for 1.5 seconds,
 * then puts it back at x=-220. Stopping the coroutine by name first keeps a new wave from running
 * two slides at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class csWaveDisplay : MonoBehaviour {
    Text m_text;
    Transform m_tran;

    void Awake()
    {
        m_tran = transform;
        m_text = this.GetComponentInChildren<Text>();
        m_tran.position = new Vector3(-10, -10, 0);
    }

    void ShowWave(int wave)
    {
        m_text.text = "Wave #" + wave;
        m_tran.position = new Vector3(-220, 270, 0);

        StopCoroutine("Slideself");
        StartCoroutine("Slideself");
    }

    void OnDestroy()
    {
        StopCoroutine("Slideself");
    }

    IEnumerator Slideself()
    {
        float timer = 0;

        while (true)
        {
            timer += Time.deltaTime;
            m_tran.position = Vector3.Lerp(m_tran.position, new Vector3(100, 270, 0), timer);

            if (timer > .5f)
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        m_tran.position = new Vector3(-220, 270, 0);
    }
}
