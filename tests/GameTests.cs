/*
 * Runs the whole game in-process and checks it through its effects: the active scene, named
 * objects, PlayerPrefs, the Play Games dictionaries and the lines sent to Debug.Log. The
 * constructor resets the static state an earlier test may leave behind, then builds the splash
 * scene. Helpers take a test to the menu or into a round, spawn bullets onto the score counter and
 * restore gravity so the guy dies. Time.time is never reset, so tests measure durations from saved
 * values or by running set numbers of frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program at its splash scene on cleared PlayerPrefs and drives it with the
/// host's taps, clicks and frames.
/// </summary>
public class GameTests
{
    readonly List<string> log = new List<string>();
    readonly PlayGamesPlatform playGames = PlayGamesPlatform.Instance;

    public GameTests()
    {
        // PlayerPrefs caches its dictionary after the first read, so a new path alone would keep
        // the previous test's values; DeleteAll clears the cache and writes the empty file.
        PlayerPrefs.path = Path.GetTempFileName();
        PlayerPrefs.DeleteAll();
        playGames.achievements.Clear();
        playGames.leaderboards.Clear();
        // Sounds, opened addresses and leaderboard lines all go through Debug.Log, so routing it
        // into log makes them assertable.
        Debug.output = log.Add;
        // An earlier test may have left time paused or cleared isPlaying by clicking Exit.
        Time.timeScale = 1;
        Application.isPlaying = true;
        SceneSetup.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static string Scene() => SceneManager.GetActiveScene().name;
    static List<GameObject> Named(string name) => SceneManager.objects.Where(o => o.name == name).ToList();
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Message() => Find<GUIText>("MessageBox").text;
    /// <summary>
    /// Joins the Digit sprite names left to right, giving the score as text, such as "20".
    /// </summary>
    static string Digits() => string.Concat(Named("Digit").OrderBy(o => o.transform.position.x).Select(o => o.GetComponent<SpriteRenderer>().sprite.name));

    static void Play()
    {
        // 3.1 seconds passes the splash, which the first test shows changes to the menu between
        // 2.9 and 3.1 seconds.
        Engine.Run(3.1f);
        Engine.Click("Play");
    }

    /// <summary>
    /// Starts a round with a guy that floats in place and that nothing kills.
    /// </summary>
    static GameManager Round()
    {
        if (Scene() == "Splash")
            Play();
        else
        {
            SceneManager.LoadScene("Game");
            Engine.Frame();
        }
        // The first tap starts the round and jumps. Zeroing velocity afterwards cancels that jump,
        // so the guy stays near its height.
        Engine.Tap();
        var guy = GameObject.Find("Guy");
        guy.tag = "Untagged";
        guy.GetComponent<Rigidbody2D>().gravityScale = 0;
        guy.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        return Find<GameManager>("GameManager");
    }

    static void Pass(int bullets)
    {
        for (int i = 0; i < bullets; i++)
        {
            // At x -7 the bullet sits on the score counter. It is 2 from the guy's x -5, and twice
            // 2 is 4, at least the 1.4 of their two widths, so it never touches the guy. The
            // counter's trigger fires during the following Frame.
            UnityEngine.Object.Instantiate(Find<GameManager>("GameManager").bulletPrefabs[0], new Vector3(-7, 8, 0), Quaternion.identity);
            Engine.Frame();
        }
    }

    static GameObject Mortal()
    {
        var guy = GameObject.Find("Guy");
        guy.tag = "Player";
        // Gravity 3 matches what the first tap sets in a normal round, so the guy falls to the
        // floor again.
        guy.GetComponent<Rigidbody2D>().gravityScale = 3;
        return guy;
    }

    static void Die()
    {
        Mortal();
        // Two seconds covers the fall and the game-over screen, which the Floor test sees complete
        // within 1.8 seconds.
        Engine.Run(2);
    }

    [Fact]
    public void SplashSetsTheFrameRateAndOpensTheMenuAfterThreeSecondsSignedIn()
    {
        Engine.Run(2.9f);
        Assert.Equal("Splash", Scene());
        Assert.Equal(60, Application.targetFrameRate);
        Engine.Run(0.2f);
        Assert.Equal("Menu", Scene());
        Assert.Same(playGames, Social.Active);
        Assert.True(playGames.IsAuthenticated());
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndExitQuits()
    {
        Engine.Run(3.1f);
        foreach (var screen in new[] { "Achievements", "Score" })
        {
            Engine.Click(screen);
            Assert.Equal(screen, Scene());
            Engine.Click("Back");
        }
        Engine.Click("Exit");
        Assert.False(Application.isPlaying);
        Engine.Click("Play");
        Assert.Equal("Game", Scene());
    }

    [Fact]
    public void FirstTapOnTheFieldStartsTheRoundAndJumpsWithASound()
    {
        Play();
        var body = Find<Rigidbody2D>("Guy");
        Engine.Click("Pause");
        Engine.Click("Pause");
        Assert.Equal(0, body.gravityScale);
        Assert.Equal("Tap to start", Message());
        // Click marks the press as over the UI, and the empty log shows that neither Pause click
        // counted as a tap that jumps.
        Assert.Empty(log);
        Engine.Tap();
        Assert.Equal(3, body.gravityScale);
        Assert.False(Find<GUIText>("MessageBox").enabled);
        Assert.Equal(new[] { "sound: jump" }, log);
        Assert.Equal(25, GameObject.Find("Guy").transform.rotation.eulerAngles.z);
        Engine.Run(0.4f);
        // The tilt goes from 25 right after the jump to -25 within 0.4 seconds; the stub's
        // Quaternion returns the signed angle unchanged.
        Assert.Equal(-25, GameObject.Find("Guy").transform.rotation.eulerAngles.z);
        Engine.Click("Pause");
        // A Pause click during play still sets Input.pressed for that frame, but no second jump
        // sound follows.
        Assert.Equal(new[] { "sound: jump" }, log);
        Assert.True(body.velocity.y > 0);
    }

    [Fact]
    public void BulletsKeepComingAtMostMaxBulletsAtOnceWhileTheDestroyersFreeTheirSlots()
    {
        Round();
        Engine.Run(1.95f);
        Assert.Empty(Named("Bullet"));
        Engine.Run(0.1f);
        // No bullet exists at 1.95 seconds, one does at 2.05, and it spawns at the guy's height.
        Assert.Equal(GameObject.Find("Guy").transform.position.y, Named("Bullet").Single().transform.position.y);
        var seen = new HashSet<GameObject>();
        int most = 0;
        for (int frame = 0; frame < 30 * 60; frame++)
        {
            Engine.Frame();
            seen.UnionWith(Named("Bullet"));
            most = Math.Max(most, Named("Bullet").Count);
        }
        // Over 1800 frames (30 seconds) at most 4 bullets exist at once, the maxBullets value.
        // More than 15 distinct bullets show that destroyed bullets free their slots.
        Assert.Equal(4, most);
        Assert.True(seen.Count > 15, seen.Count + " bullets");
    }

    [Fact]
    public void GiantBulletsComeForCounts1000To1009()
    {
        List<string> Spawns(int count, float seconds)
        {
            Round().bulletCounter = count;
            var seen = new HashSet<GameObject>();
            var names = new List<string>();
            for (int frame = 0; frame < seconds * 60; frame++)
            {
                Engine.Frame();
                names.AddRange(SceneManager.objects.Where(o => o.GetComponent<BulletScript>() != null && seen.Add(o)).Select(o => o.name));
            }
            return names;
        }
        // Starting the counter at 999 gives a normal bullet and then a giant one. Starting at 1009
        // gives a giant one first and then a normal one, so 1000 and 1009 both bound the giant
        // range.
        Assert.Equal(new[] { "Bullet", "GiantBullet" }, Spawns(999, 8));
        Assert.Equal(new[] { "GiantBullet", "Bullet" }, Spawns(1009, 14).Take(2));
    }

    [Fact]
    public void BulletsPassingTheCounterScoreOnlyWhileTheGuyLives()
    {
        Round();
        Pass(20);
        Assert.Equal("20", Digits());
        Engine.Run(2);
        // Twenty points meet achievement 5's threshold (see Met(5, 20) below); the two-second wait
        // lets it be stored.
        Assert.True(AchievementManager.achievementAcquired(5));
        Die();
        Pass(1);
        // After death, a bullet crossing the counter no longer scores.
        Assert.Equal("20", Digits());
    }

    [Fact]
    public void ScoreGetsANewDigitAt10And100()
    {
        IEnumerable<double> Positions() => Named("Digit").Select(o => Math.Round(o.transform.position.x, 3));
        Round();
        Pass(9);
        // One digit sits at x 0.3; two digits sit at 0 and 0.6, centred on where the single digit
        // was.
        Assert.Equal(new[] { 0.3 }, Positions());
        Pass(1);
        Assert.Equal("10", Digits());
        Assert.Equal(new[] { 0.6, 0 }, Positions());
        Pass(89);
        Assert.Equal("99", Digits());
        Pass(1);
        Assert.Equal("100", Digits());
    }

    [Fact]
    public void TheFloorKillsTheGuyStopsAndTheGameOverIsSavedAndShown()
    {
        PlayerPrefs.SetInt("High Score", 2);
        Round();
        Pass(3);
        var guy = Mortal();
        Engine.Run(0.7f);
        Assert.True(guy.GetComponent<PlayerScript>().IsDead());
        var floor = GameObject.Find("Floor").transform.position.x;
        Engine.Run(0.5f);
        // The floor stops scrolling once the guy is dead.
        Assert.Equal(floor, GameObject.Find("Floor").transform.position.x);
        Assert.Null(GameObject.Find("AdMob"));
        Assert.Null(GameObject.Find("Retry"));
        // The ad and the game-over buttons appear between 1.2 and 1.8 seconds into the fall, not
        // at the moment of death.
        Engine.Run(0.6f);
        Assert.NotNull(GameObject.Find("AdMob"));
        Assert.Equal("Game Over", Message());
        Assert.All(new[] { "Retry", "ReturnMenu", "Share", "ShareLeaderboard" }, b => Assert.NotNull(GameObject.Find(b)));
        // One game played, a last score of 3, and the stored high score of 2 raised to 3.
        Assert.Equal((1, 3, 3), (PlayerPrefs.GetInt("TimesPlayed"), PlayerPrefs.GetInt("Last Score"), PlayerPrefs.GetInt("High Score")));
    }

    [Fact]
    public void ABulletKillsTheGuyAndALowerScoreKeepsTheHighScore()
    {
        PlayerPrefs.SetInt("High Score", 50);
        Play();
        Engine.Tap();
        // Without Round the guy keeps its Player tag, and a bullet placed on it overlaps on the
        // very next frame.
        UnityEngine.Object.Instantiate(Find<GameManager>("GameManager").bulletPrefabs[0], GameObject.Find("Guy").transform.position, Quaternion.identity);
        Engine.Frame();
        Assert.True(Find<PlayerScript>("Guy").IsDead());
        Engine.Run(1.1f);
        // The last score is 0, and the higher stored 50 is kept.
        Assert.Equal((0, 50), (PlayerPrefs.GetInt("Last Score"), PlayerPrefs.GetInt("High Score")));
    }

    [Fact]
    public void EarnedAchievementsAreResentAndDeathEarnsFirstDeathShownThreeSecondsAndReported()
    {
        PlayerPrefs.SetString("Achievements", "7,");
        Play();
        // Stored achievements are kept as ids each followed by a comma; "7," reaches the platform
        // as soon as the game scene opens, before any tap.
        Assert.Equal(new[] { "ACHIEVEMENT_ID_07" }, playGames.achievements.Keys);
        Engine.Tap();
        Engine.Run(1.6f);
        Assert.Contains("sound: die", log);
        Assert.False(AchievementManager.achievementAcquired(1));
        Engine.Run(2);
        // First Death is granted between 1.6 and 3.6 seconds after the tap, not at the moment of
        // the die sound.
        Assert.True(AchievementManager.achievementAcquired(1));
        Assert.Equal("Achievement Earned: First Death", Find<Text>("AchievementText").text);
        Assert.Contains("sound: achievement", log);
        Assert.Equal(100, playGames.achievements["ACHIEVEMENT_ID_01"]);
        Engine.Run(3);
        Assert.Null(GameObject.Find("AchievementText"));
    }

    [Fact]
    public void AchievementsScreenDimsUnearnedIconsAndTakesInPlayGames()
    {
        PlayerPrefs.SetString("Achievements", "1,");
        Engine.Run(3.1f);
        playGames.ReportProgress("ACHIEVEMENT_ID_05", 100, _ => { });
        Engine.Click("Achievements");
        var icons = Named("Icon");
        // Icons 0 and 5 share an x with 5 lower, and icons 0 and 4 share a y, so the 13 icons form
        // rows of five.
        Assert.Equal(13, icons.Count);
        Assert.Equal(icons[0].transform.position.x, icons[5].transform.position.x);
        Assert.Equal(icons[0].transform.position.y, icons[4].transform.position.y);
        Assert.True(icons[5].transform.position.y < icons[0].transform.position.y);
        // Only icon 0 (stored achievement 1) is at full alpha. Achievement 5, reported only to the
        // platform, is still dimmed on this first visit but gets stored, so it shows bright on the
        // next visit.
        Assert.Equal(Enumerable.Range(0, 13).Select(i => i != 0), icons.Select(o => o.GetComponent<Image>().color.a < 1));
        Assert.True(AchievementManager.achievementAcquired(5));
        Engine.Click("Back");
        Engine.Click("Achievements");
        Assert.Equal(1, Named("Icon")[4].GetComponent<Image>().color.a);
    }

    [Fact]
    public void TappingAnIconOpensItsDetail()
    {
        Engine.Run(3.1f);
        Engine.Click("Achievements");
        // The second argument picks the second active Icon.
        Engine.Click("Icon", 2);
        Assert.Equal("AchievementsDetail", Scene());
        Assert.Equal(("At least you try", "Play the game 10 times."), (Find<Text>("Title").text, Find<Text>("Description").text));
        Engine.Click("Back");
        Assert.Equal("Achievements", Scene());
    }

    [Fact]
    public void TheSavedScoreGoesToTheLeaderboardWhichCanBeShown()
    {
        PlayerPrefs.SetInt("High Score", 7);
        Play();
        Engine.Tap();
        Engine.Run(2);
        Engine.Click("ShareLeaderboard");
        Assert.Equal("Score published successfully!", Message());
        // The board receives the stored high score 7, not the round's score of 0.
        Assert.Equal(7, playGames.leaderboards["LEADERBOARD_ID_HIGH_SCORE"]);
        Engine.Click("ReturnMenu");
        Engine.Click("Leaderboards");
        Assert.Contains("leaderboard LEADERBOARD_ID_HIGH_SCORE: best 7", log);
    }

    [Fact]
    public void ShareTweetsTheLastScoreAndEarnsJustTweet()
    {
        PlayerPrefs.SetString("Achievements", "1,");
        Round();
        Pass(4);
        Die();
        Engine.Click("Share");
        // The logged tweet address carries the last score, 4, with its spaces written as plus
        // signs.
        Assert.Contains("url: https://twitter.com/intent/tweet?text=I+scored+4+points!", log);
        Engine.Run(2);
        Assert.Equal("Achievement Earned: Just tweet!", Find<Text>("AchievementText").text);
        Assert.True(AchievementManager.achievementAcquired(13));
        Assert.Equal(100, playGames.achievements["ACHIEVEMENT_ID_13"]);
    }

    [Fact]
    public void MuteFlipsTheSoundAndItsSpriteAndIsKept()
    {
        Engine.Run(3.1f);
        Engine.Click("Mute");
        Engine.Click("Play");
        Engine.Tap();
        // No jump sound while muted, because the stub's PlayClipAtPoint logs only while
        // AudioListener.pause is false.
        Assert.Empty(log);
        Engine.Run(2);
        Engine.Click("ReturnMenu");
        Assert.Equal("mute", Find<Image>("Mute").sprite.name);
        Assert.True(AudioListener.pause);
        Engine.Click("Mute");
        Assert.False(AudioListener.pause);
        Assert.Equal("notMute", Find<Image>("Mute").sprite.name);
    }

    [Fact]
    public void PauseStopsBulletsAndTimersUntilResumedOrTheSceneIsLeft()
    {
        Round();
        Engine.Run(2.1f);
        var bullet = Named("Bullet").Single().transform;
        Engine.Click("Pause");
        var (x, time) = (bullet.position.x, Time.time);
        Engine.Run(5);
        // Frame advances Time.time by step times timeScale, so while paused both the clock and the
        // bullet hold still and no new bullet spawns.
        Assert.Equal((x, time, 1), (bullet.position.x, Time.time, Named("Bullet").Count));
        Assert.Equal("play", Find<Image>("Pause").sprite.name);
        Engine.Click("Pause");
        Assert.Equal("pause", Find<Image>("Pause").sprite.name);
        Assert.True(bullet.position.x < x);
        Die();
        // Pausing after death and then retrying must not carry a stopped clock into the new round,
        // so the next Frame still advances Time.time.
        Engine.Click("Pause");
        Engine.Click("Retry");
        time = Time.time;
        Engine.Frame();
        Assert.True(Time.time > time);
    }

    [Fact]
    public void ClearErasesScoresPlayCountAchievementsAndMute()
    {
        Engine.Run(3.1f);
        Engine.Click("Mute");
        foreach (var key in new[] { "High Score", "Last Score", "TimesPlayed" })
            PlayerPrefs.SetInt(key, 3);
        PlayerPrefs.SetString("Achievements", "1,");
        Engine.Click("Clear");
        // SoundMute was set by the Mute click; after Clear every key reads as 0 or as an empty
        // string.
        Assert.Equal((0, 0, 0, 0, ""), (PlayerPrefs.GetInt("High Score"), PlayerPrefs.GetInt("Last Score"), PlayerPrefs.GetInt("TimesPlayed"), PlayerPrefs.GetInt("SoundMute"), PlayerPrefs.GetString("Achievements")));
    }

    [Fact]
    public void ScoreScreenShowsTheHighScoreOrZero()
    {
        Engine.Run(3.1f);
        Engine.Click("Score");
        // A missing key reads as 0, because GetInt gets "" from GetString, which does not parse as
        // a number.
        Assert.Equal("0", Find<Text>("HighScoreText").text);
        PlayerPrefs.SetInt("High Score", 42);
        Engine.Click("Back");
        Engine.Click("Score");
        Assert.Equal("42", Find<Text>("HighScoreText").text);
    }

    [Fact]
    public void CloudsDriftLeftAndWrapBackTo12WhileTheFloorScrolls()
    {
        Engine.Run(3.1f);
        Engine.Click("Play");
        var clouds = Named("Cloud").Select(c => c.transform).ToList();
        var floor = GameObject.Find("Floor").transform;
        var floorX = floor.position.x;
        Engine.Run(1);
        // Cloud 0 moves from 0 to -0.5 in one second, which gives a speed of 0.5 per second.
        Assert.Equal(-0.5f, clouds[0].position.x, 1);
        Assert.NotEqual(floorX, floor.position.x);
        Assert.InRange(floor.position.x, -2, 0);
        Engine.Run(20.5f);
        // Cloud 0 reaches -10.5 after 21 seconds, where twice its 1.5 distance from the recycler
        // at -12 is 3, no longer at least the summed width of 2 plus 1, so it overlaps and is sent
        // to 12. It then drifts to about 11.75. Cloud 1 goes from 6 to 6 minus 0.5 times 21.5,
        // which is -4.75.
        Assert.InRange(clouds[0].position.x, 11.5f, 12);
        Assert.Equal(3, clouds[0].position.y);
        Assert.InRange(clouds[1].position.x, -5, -4.5f);
    }

    [Fact]
    public void AchievementRulesReadTheStoredListAndTheThresholds()
    {
        // The stored list is matched by whole entries: "15," does not count as holding achievement
        // 1.
        foreach (var (stored, id, held) in new[] { ("", 1, false), ("15,", 1, false), ("1,5,", 5, true), ("1,5,", 1, true) })
        {
            PlayerPrefs.SetString("Achievements", stored);
            Assert.Equal(held, AchievementManager.achievementAcquired(id));
        }
        var manager = new AchievementManager();
        manager.InitAchievementsDictionary();
        bool Met(int id, int score)
        {
            manager.SetScore(score);
            return manager.achievements[id - 1].RequirementsMet(manager);
        }
        // Achievement 12 needs a score of 1000 and achievement 5 needs 20; one point below either
        // threshold fails.
        Assert.Equal((false, true, false, true), (Met(12, 999), Met(12, 1000), Met(5, 19), Met(5, 20)));
    }

    [Fact]
    public void LoadingASceneThatScenesLacksThrows()
    {
        Assert.Throws<KeyNotFoundException>(() => new LoadOnClick().LoadLevel("Nowhere"));
    }
}
