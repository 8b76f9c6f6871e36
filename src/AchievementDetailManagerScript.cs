/*
 * Shows one achievement's title and description. Callers store them in the static fields through
 * the two setters, and Start copies them into the assigned Text components when this object
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;


public class AchievementDetailManagerScript : MonoBehaviour {
    public static string achievementDescription;
    public static string achievementTitle;

    public Text descriptionText;
    public Text titleText;


    // Use this for initialization
    void Start () {
        titleText.text = achievementTitle;
        descriptionText.text = achievementDescription;
    }

    public static void setAchievementDescription(string description)
    {
        achievementDescription = description;
    }

    public static void setAchievementTitle(string title)
    {
        achievementTitle = title;
    }
}
