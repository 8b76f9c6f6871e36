/*
 * Toggles all game audio through AudioListener.pause and keeps the choice in PlayerPrefs
 * "SoundMute" (1 means muted, 0 or missing means unmuted), updating the button icon to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButtonScript : MonoBehaviour {
    public Sprite mute;
    public Sprite notMute;

    void Start () {
        if (PlayerPrefs.GetInt("SoundMute") == 1)
        {
            this.GetComponent<Image>().sprite = mute;
            AudioListener.pause = true;
        }
        else
        {
            this.GetComponent<Image>().sprite = notMute;
            AudioListener.pause = false;
        }
    }

    public void onClick()
    {
        // Any stored value other than 0 is treated as muted here and switched to 0.
        if (PlayerPrefs.GetInt("SoundMute") == 0)
        {
            AudioListener.pause = true;
            this.GetComponent<Image>().sprite = mute;
            PlayerPrefs.SetInt("SoundMute", 1);
        }
        else
        {
            AudioListener.pause = false;
            this.GetComponent<Image>().sprite = notMute;
            PlayerPrefs.SetInt("SoundMute", 0);
        }
    }
}
