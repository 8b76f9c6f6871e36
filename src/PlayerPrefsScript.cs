/*
 * Erases every saved preference, including unlocked achievements, scores, play count and the mute
 * setting.
 */
using UnityEngine;

public class PlayerPrefsScript : MonoBehaviour {

    public void clearUserPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
