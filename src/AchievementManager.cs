/*
 * Defines the game's 13 achievements, checks their conditions during play and records unlocks.
 * Unlocked ids are kept in PlayerPrefs under "Achievements" as a comma-separated list.
 * achievementAcquired reads that list and addAchievement appends to it. Start builds the
 * dictionary, re-reports stored unlocks when the player is already signed in, then starts a
 * coroutine. Every two seconds the coroutine tests each locked achievement against the score and
 * flags that other scripts set through SetScore, SetPlayerDeath and SetTweet. Each new unlock is
 * saved, shown in a popup with a sound for three seconds, and reported as complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;



public class AchievementManager : MonoBehaviour {
    public Dictionary<int, Achievement> achievements;
    public AudioClip achievementSound;
    private int score = 0;
    private bool playerIsDead = false;
    private bool tweet = false;
    /// <summary>
    /// Start finds the popup while it is still active and then keeps the reference, because
    /// GameObject.Find does not return inactive objects.
    /// </summary>
    private GameObject achievementBox;

    void Start () {
        achievementBox = GameObject.Find("Achievement");
        achievementBox.SetActive(false);
        // The dictionary must exist before SubmitAchievements and the coroutine iterate over it.
        InitAchievementsDictionary();
        SubmitAchievements();
        StartCoroutine(CoCheckAchievements());
    }

    public void InitAchievementsDictionary()
    {
        // Keys run from 0 to 12 while achievement ids run from 1 to 13, so each key is the id
        // minus one.
        int i = 0;
        achievements = new Dictionary<int, Achievement>();
        achievements.Add(i++, new Achievement(1, "First Death", "Die!", Resources.Load<Sprite>("AchievementIcons/achievement_dead"), "ACHIEVEMENT_ID_01", (am) => { return am.playerIsDead; }));
        achievements.Add(i++, new Achievement(2, "At least you try", "Play the game 10 times.", Resources.Load<Sprite>("AchievementIcons/achievement_dead_10"), "ACHIEVEMENT_ID_02", (am) => { return PlayerPrefs.GetInt("TimesPlayed") >= 10; } ));
        achievements.Add(i++, new Achievement(3, "You really try", "Play the game 50 times.", Resources.Load<Sprite>("AchievementIcons/achievement_dead_50"), "ACHIEVEMENT_ID_03", (am) => { return PlayerPrefs.GetInt("TimesPlayed") >= 50; }));
        achievements.Add(i++, new Achievement(4, "Just give up!", "Play the game 100 times.", Resources.Load<Sprite>("AchievementIcons/achievement_dead_100"), "ACHIEVEMENT_ID_04", (am) => { return PlayerPrefs.GetInt("TimesPlayed") >= 100; }));
        achievements.Add(i++, new Achievement(5, "The 20th Dodge", "Dodge 20 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_20"), "ACHIEVEMENT_ID_05", (am) => { return score >= 20; }));
        achievements.Add(i++, new Achievement(6, "The 50th Dodge", "Dodge 50 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_50"), "ACHIEVEMENT_ID_06", (am) => { return score >= 50; }));
        achievements.Add(i++, new Achievement(7, "The 100th Dodge", "Dodge 100 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_100"), "ACHIEVEMENT_ID_07", (am) => { return score >= 100; }));
        achievements.Add(i++, new Achievement(8, "The 250th Dodge", "Dodge 250 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_250"), "ACHIEVEMENT_ID_08", (am) => { return score >= 250; }));
        achievements.Add(i++, new Achievement(9, "The 500 Dodge", "Dodge 500 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_500"), "ACHIEVEMENT_ID_09", (am) => { return score >= 500; }));
        achievements.Add(i++, new Achievement(10, "The 750 Dodge", "Dodge 750 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_750"), "ACHIEVEMENT_ID_10", (am) => { return score >= 750; }));
        achievements.Add(i++, new Achievement(11, "The 900th Dodge", "Dodge 900 enemies.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_900"), "ACHIEVEMENT_ID_11", (am) => { return score >= 900; }));
        achievements.Add(i++, new Achievement(12, "It's over 999!", "Find what lies beyond score 999.", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_999+"), "ACHIEVEMENT_ID_12", (am) => { return score > 999; }));
        achievements.Add(i++, new Achievement(13, "Just tweet!", "Share your results on twitter!", Resources.Load<Sprite>("AchievementIcons/achievement_dodge_tweet"), "ACHIEVEMENT_ID_13", (am) => { return am.tweet; }));
    }

    public void SetScore(int score)
    {
        this.score = score;
    }

    public void SetPlayerDeath()
    {
        playerIsDead = true;
    }

    public void SetTweet()
    {
        tweet = true;
    }

    /// <summary>
    /// Each addAchievement call leaves a trailing comma, so "1,5," splits into "1", "5" and an
    /// empty last piece, which the loop bound skips. An empty or missing key gives one empty piece,
    /// and the result is false.
    /// </summary>
    public static bool achievementAcquired(int id)
    {
        string achs = PlayerPrefs.GetString("Achievements");
        string[] achievementIds = achs.Split(new char[] { ',' });
        for (int i = 0; i < achievementIds.Length - 1; i++)
        {
            if (Convert.ToInt32(achievementIds[i]) == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The caller activates the popup first, because GetComponentInChildren skips inactive objects
    /// by default.
    /// </summary>
    private void showAchievementEarned(string title)
    {
        AudioSource.PlayClipAtPoint(achievementSound, Vector3.zero);
        Text achievementText = achievementBox.GetComponentInChildren<Text>();
        achievementText.text = "Achievement Earned: " + title;
    }

    /// <summary>
    /// Reports the achievement as 100 percent complete, which unlocks it on the platform. If the
    /// player is not signed in, sign-in is started, and the report is sent without waiting for its
    /// result.
    /// </summary>
    private void PublishToSocial(string playServiceCode)
    {
       
        if (!PlayGamesPlatform.Instance.IsAuthenticated()){
            Social.localUser.Authenticate(success => {
            });
        }
        Social.ReportProgress(playServiceCode, 100.0f, success => {});
    }

    /// <summary>
    /// Runs once at start. For each locally unlocked achievement it reports the unlock again, but
    /// only when the player is already signed in.
    /// </summary>
    private void SubmitAchievements()
    {
        foreach (KeyValuePair<int, Achievement> entry in achievements)
        {
            int achId = entry.Value.GetId();
            if (achievementAcquired(achId))
            {
                if (PlayGamesPlatform.Instance.IsAuthenticated()){
                    PublishToSocial(entry.Value.GetPlayServiceCode());
                }
            }
        }
    }

    /// <summary>
    /// Appends the id and a comma, so "1,5," becomes "1,5,7,". It does not check for duplicates;
    /// the coroutine calls it only for ids that achievementAcquired reports as missing.
    /// </summary>
    public static void addAchievement(int achievementId)
    {
        string achs = PlayerPrefs.GetString("Achievements");
        achs = achs + achievementId + ",";
        PlayerPrefs.SetString("Achievements", achs);
    }

    /// <summary>
    /// Several achievements met in one pass are shown one after another, three seconds each. The
    /// loop then waits two seconds before testing again.
    /// </summary>
    IEnumerator CoCheckAchievements()
    {
        while(true)
        {
            foreach (KeyValuePair<int, Achievement> entry in achievements)
            {
                int achId = entry.Value.GetId();
                if (!achievementAcquired(achId))
                {
                    if (entry.Value.RequirementsMet(this))
                    {
                        // The unlock is saved before it is shown, so the next pass sees it as
                        // acquired and does not show it again.
                        addAchievement(achId);
                        achievementBox.SetActive(true);
                        showAchievementEarned(entry.Value.GetTitle());
                        PublishToSocial(entry.Value.GetPlayServiceCode());
                        yield return new WaitForSeconds(3);
                        achievementBox.SetActive(false);
                    }
                }
            }
            yield return new WaitForSeconds(2);
        }
    }
}
