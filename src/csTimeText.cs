/*
 * Counts down the stage time limit on a Text label once StartUpdate is called and until
 * StopUpdate. Each frame adds the frame delta to the shared spent-time totals in CurrentData and
 * shows the remaining whole seconds as mm:ss. While a tick heal is active, it sends Heal messages
 * to the player and to rescued sidekicks. The label blinks in the last ten seconds, and at zero
 * the player gets a TimeAttackExceed message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class csTimeText : MonoBehaviour {
    Text m_text;
    int m_time;
    bool m_bUpdate = false;

    public GameObject m_clockImage;
    public GameObject m_highScore;

    /// <summary>
    /// Remaining seconds at the last tick heal. Starting at int.MaxValue makes the first frame with
    /// a tick heal fire at once.
    /// </summary>
    int m_lastTickHealTime = int.MaxValue;

     void Start()
    {
        m_text = GetComponent<Text>();
    }

    void StartUpdate()
    {
        m_bUpdate = true;
        m_clockImage.SetActive(true);
        m_highScore.SetActive(true);
    }

    void StopUpdate()
    {
        m_bUpdate = false;
    }

    void Update()
    {
        if (m_bUpdate == false) return;

        csSingleton<CurrentData>.instance.spentSumDeltaTime += Time.deltaTime;
        csSingleton<CurrentData>.instance.spentTimeThisStage += Time.deltaTime;

        m_time = (int)(csSingleton<CurrentData>.instance.curStat_totalleftTimeLimit - csSingleton<CurrentData>.instance.spentSumDeltaTime);

        // A heal fires once the time is more than two seconds below the last heal, so about every
        // three seconds. Example: a heal at 60 is followed by the next one at 57.
        if (csSingleton<CurrentData>.instance.isThereSomeTickheal > 0 && (m_lastTickHealTime - 2) > m_time)
        {
            m_lastTickHealTime = m_time;

            if (GameObject.FindGameObjectWithTag("Player")) GameObject.FindGameObjectWithTag("Player").SendMessage("GetDamage", (int)DamType.TYPE.Heal, SendMessageOptions.DontRequireReceiver);
            GameObject[] rescued = GameObject.FindGameObjectsWithTag("Sidekick_Rescued");
            for (int i = 0; i < rescued.Length; i++)
            {
                rescued[i].SendMessage("GetDamage", (int)DamType.TYPE.Heal, SendMessageOptions.DontRequireReceiver);
            }
        }

        TimeSpan t = TimeSpan.FromSeconds(m_time);
        m_text.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

        if (m_time <= 10 && m_time > 0)
        {
            // The cosine changes sign about three times a second, so the text is hidden and shown
            // for roughly a third of a second each.
            if (Mathf.Cos(Time.time * 9.6f) > 0)
            {
                m_text.enabled = false;
            }
            else
            {
                m_text.enabled = true;
            }
        }

        // Once time is out, the label is forced visible with "0" and the player gets the
        // TimeAttackExceed message on every frame while updating stays on.
        if (m_time <= 0)
        {
            m_time = 0;
            m_text.enabled = true;
            m_text.text = "0";
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                GameObject.FindGameObjectWithTag("Player").SendMessage("GetDamage", (int)DamType.TYPE.TimeAttackExceed, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
