/*
 * Button handlers for the menus and the game-over screen: loading scenes by name through Scenes,
 * quitting, tweeting the last score, and showing or submitting to the high-score leaderboard. When
 * the player is not signed in, sign-in is started without waiting for its result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;

public class LoadOnClick : MonoBehaviour {
    public LoadOnClick()
    {

    }
    public void LoadLevel (string scene)
    {
        SceneManager.LoadScene(Scenes.dicts[scene]);
    }

    public void ExitGame ()
    {
        Application.Quit();
    }

    public void ShareOnTwitter()
    {
        Application.OpenURL("https://twitter.com/intent/tweet?text=I+scored+" + PlayerPrefs.GetInt("Last Score") + "+points!");
        // Sets the flag that unlocks the tweet achievement on the manager's next check.
        GameObject.Find("AchievementManager").GetComponent<AchievementManager>().SetTweet();
    }


    public void ShowLeaderboards()
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated()){
            Authenticate();
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_HIGH_SCORE");
    }

    public void Authenticate()
    {
        Social.localUser.Authenticate(success =>{
            
        });
    }


    /// <summary>
    /// Submits the integer saved under key, and the callback writes success or failure into
    /// MessageBox. Any exception thrown while reporting is caught and ignored.
    /// </summary>
    public void SendToLeaderboard(string key)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Authenticate();
        }
        try
        {
            PlayGamesPlatform.Instance.ReportScore(PlayerPrefs.GetInt(key),
                "LEADERBOARD_ID_HIGH_SCORE", success =>
                {
                    GUIText messageBox = GameObject.Find("MessageBox").GetComponent<GUIText>();
                    if (success)
                    {
                        messageBox.text = "Score published successfully!";
                    }
                    else
                    {
                        messageBox.text = "Score publishment failed!";
                    }
                });

        }
        catch(System.Exception)
        {

        }
    }

}
