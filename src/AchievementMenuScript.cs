/*
 * Builds the achievement screen. It takes the achievement list from a new manager, lays out one
 * button per achievement in a grid, and dims those not yet unlocked. It then merges unlocks stored
 * on the social platform into the local list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class AchievementMenuScript : MonoBehaviour {
    private static Dictionary<int, Achievement> achs;
    public GameObject buttonPrefab;
    public Transform canvas;
    void Start()
    {
        AchievementManager am = new AchievementManager();
        am.InitAchievementsDictionary();
        achs = am.achievements;
        displayAchievements();
        loadSocialAchievements();
    }

    /// <summary>
    /// For each completed achievement loaded from the platform, finds the local entry with the same
    /// play-service code and records it locally if it is missing. The grid is drawn before this
    /// runs, so the callback changes only the saved list.
    /// </summary>
    void loadSocialAchievements(){
        Social.LoadAchievements(achievements =>
        {
            foreach (IAchievement achievement in achievements)
            {
                if(achievement.completed){
                foreach(KeyValuePair<int, Achievement> entry in achs)
                    {
                        if(entry.Value.GetPlayServiceCode() == achievement.id && !AchievementManager.achievementAcquired(entry.Value.GetId())){
                        AchievementManager.addAchievement(entry.Value.GetId());
                    } 
                }
                    
                }
            }
        });
    }

    private void displayAchievements()
    {
        int j = 0;
        foreach (KeyValuePair<int, Achievement> entry in achs)
        {
            Achievement ach = entry.Value;
            // Five buttons per row. For j = 7, line = 2 and column = 3; on a 1000×600 screen, xPos
            // = 200 + 100*3 = 500 and yPos = 400 - 60*2 = 280.
            int line = 1 + j / 5;
            int column = 1 + (j % 5);            
            float xPos = Screen.width / 5 + Screen.width / 10 * column;
            float yPos = Screen.height / 1.5f - Screen.height / 10 * line;
            GameObject achievement = Instantiate(buttonPrefab, new Vector3(xPos, yPos, 0), Quaternion.identity);
            Image image = achievement.GetComponent<Image>();
            image.sprite = ach.GetIcon();
            if (!AchievementManager.achievementAcquired(entry.Value.GetId()))
                image.color = new Color(1f, 1f, 1f, 0.4f);
            TitleDescriptionScript tds = achievement.GetComponent<TitleDescriptionScript>();
            tds.setTitle(ach.GetTitle());
            tds.setDescription(ach.GetDescription());
            achievement.transform.SetParent(canvas);
            j ++;
        }
    }
}
