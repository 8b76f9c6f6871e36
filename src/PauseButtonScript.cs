/*
 * Pauses by setting the global Time.timeScale to 0 and later restores the value saved in Start,
 * swapping the button icon. OnDestroy also restores it, so leaving the scene while paused does not
 * freeze later scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButtonScript : MonoBehaviour
{
    public Sprite play;
    public Sprite pause;

    bool paused;
    float originalTimeScale;

	void Start () {
        paused = false;
        originalTimeScale = Time.timeScale;
	}

    public void onClick()
    {
        if (!paused)
        {
            Time.timeScale = 0;
            this.GetComponent<Image>().sprite = play;
        }
        else
        {
            Time.timeScale = originalTimeScale;
            this.GetComponent<Image>().sprite = pause;
        }
        paused = !paused;

    }

    void OnDestroy()
    {
        if (paused)
        {
            Time.timeScale = originalTimeScale;
        }
    }


}
