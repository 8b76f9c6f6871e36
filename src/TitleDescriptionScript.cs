/*
 * Holds an achievement's title and description and, when achievementDetail runs, passes both to
 * AchievementDetailManagerScript's static setters before loading the AchievementsDetail scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleDescriptionScript : MonoBehaviour {
	private string title;
	private string description;
	public void setTitle(string title){
		this.title=title;
	}
	public void setDescription(string description){
		this.description=description;
	}
	public string getTitle(){
		return this.title;
	}
	public string getDescription(){
		return this.description;
	}

	public void achievementDetail(){
		// Both values are handed over before the scene load is requested.
		AchievementDetailManagerScript.setAchievementDescription(getDescription());
		AchievementDetailManagerScript.setAchievementTitle(getTitle());
		Application.LoadLevel("AchievementsDetail");
	}
}
