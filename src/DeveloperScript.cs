/*
 * Splash scene: turns off vsync, caps the frame rate at 60, waits three seconds, activates the
 * Play Games platform, turns off anti-aliasing and loads the menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class DeveloperScript : MonoBehaviour {
	void Start () {
        StartCoroutine(coStart());
    }

    IEnumerator coStart()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        yield return new WaitForSeconds(3);
        PlayGamesPlatform.Activate();
        QualitySettings.antiAliasing = 0;
        SceneManager.LoadScene(Scenes.dicts["Menu"]);
    }
}
