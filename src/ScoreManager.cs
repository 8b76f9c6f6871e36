/*
 * Shows the stored high score in the HighScore object's child Text when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
	void Start () {
		GameObject.Find("HighScore").GetComponentInChildren<Text>().text=string.Empty+PlayerPrefs.GetInt("High Score");
	}
}
