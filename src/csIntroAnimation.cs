/*
 * Ends the intro by logging a message and loading the LoadAsync scene in place of the current
 * scene.
 */
using DG.Tweening;
using DigitalRuby.PyroParticles;
using JumpToUp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class csIntroAnimation : MonoBehaviour {

    public void OnIntroDone() {
        print("intro done.");
        SceneManager.LoadScene ("LoadAsync");
    }
}
