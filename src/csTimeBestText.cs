/*
 * Shows the best time stored for the current difficulty as mm:ss when a record exists. Difficulty
 * 0 leaves the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class csTimeBestText : MonoBehaviour {
    Text m_text;

	// Use this for initialization
	void Start () {

        if (csSingleton<CurrentData>.instance.m_curDifficult == 0) return;

        m_text = GetComponent<Text>();

        if (PlayerPrefs.HasKey("SR_TIME_RECORD_DIFF_" + csSingleton<CurrentData>.instance.m_curDifficult.ToString()))
        {
            float bestTime = PlayerPrefs.GetFloat("SR_TIME_RECORD_DIFF_" + csSingleton<CurrentData>.instance.m_curDifficult.ToString());
            // Fractions are dropped. Minutes wraps at 60, so 3725 seconds shows as 02:05.
            TimeSpan t = TimeSpan.FromSeconds((int)bestTime);
            m_text.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
    }
}
