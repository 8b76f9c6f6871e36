/*
 * Runs one round of play. The round starts when PlayerScript reports the first tap through
 * SetFirstTouch, which turns on the player's gravity, and Update then starts the spawning
 * coroutine. Bullets spawn at random intervals until ShowGameOver sets gameOver. The live count
 * rises on each spawn and falls when BulletDestroyerScript calls ReduceBullets, which caps bullets
 * on screen at maxBullets. ShowGameOver saves the play count, last score and high score, shows the
 * end menu and flags the death for AchievementManager.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private int currentBullets;
    public int maxBullets;
    public int bulletSpawnX;
    public int minBulletY;
    public int maxBulletY;
    public float minBulletSpeed;
    public float maxBulletSpeed;
    public float bulletMinInterval;
    public float bulletMaxInterval;

    GUIText messageBox;
    GameObject retryButton;
    GameObject returnMenuButton;
    GameObject shareButton;
    GameObject shareLeaderBoard;

    public GameObject[] bulletPrefabs;
    bool firstTouch;
    bool startedCoroutine;
    bool gameOver;

    /// <summary>
    /// Counts loop passes, including those where the cap stopped a spawn. It drives the
    /// aimed-bullet rhythm and the giant-bullet wave.
    /// </summary>
    public int bulletCounter;

    public GameObject adMobPrefab;

    void Start()
    {
        gameOver = false;
        bulletCounter = 0;
        firstTouch = false;
        startedCoroutine = false;
        currentBullets = 0;
        messageBox = GameObject.Find("MessageBox").GetComponent<GUIText>();
        messageBox.pixelOffset = new Vector2(Screen.width / 2, Screen.height/8);
        messageBox.transform.position = new Vector3(0, 0.6f, 0);
        messageBox.text = "Tap to start";
        retryButton = GameObject.Find("Retry");
        returnMenuButton = GameObject.Find("ReturnMenu");
        shareButton = GameObject.Find("Share");
        shareLeaderBoard = GameObject.Find("ShareLeaderboard");
        // The buttons are found while active and only then hidden, since GameObject.Find cannot
        // find inactive objects.
        ShowMenu(false);
    }

    private void ShowMenu(bool state)
    {
        retryButton.SetActive(state);
        returnMenuButton.SetActive(state);
        shareButton.SetActive(state);
        shareLeaderBoard.SetActive(state);
    }


    void Update()
    {
        // The coroutine's first line sets startedCoroutine before StartCoroutine returns, so only
        // one coroutine is started.
        if (firstTouch && !startedCoroutine)
        {
            StartCoroutine(CoUpdate());
        }
    }

    IEnumerator CoUpdate()
    {
        startedCoroutine = true;
        yield return new WaitForSeconds(2);
        while (!gameOver)
        {
            // For counter values 1000 to 1009, normal bullets are replaced by ten giant ones. Each
            // is preceded by a 4-second wait and followed by a 6-second wait plus the usual random
            // interval.
            if (bulletCounter > 999 && bulletCounter < 1010)
            {
                yield return new WaitForSeconds(4);
                SpawnGiantBullet();
                yield return new WaitForSeconds(6);
            }

            else if (currentBullets < maxBullets)
            {
                SpawnBullet(bulletPrefabs[0]);
            }
            bulletCounter++;
            yield return new WaitForSeconds(UnityEngine.Random.Range(bulletMinInterval, bulletMaxInterval));
        }
    }

    void SpawnBullet(GameObject prefab)
    {
        float bulletY;
        // On every third pass (counter 0, 3, 6 and so on) the bullet spawns at the player's
        // current height. Otherwise it spawns at a random whole height from minBulletY to
        // maxBulletY - 1, because integer Random.Range excludes its maximum.
        if (bulletCounter % 3 == 0)
        {
            Vector3 playerPos = GameObject.Find("Guy").transform.position;
            bulletY = UnityEngine.Random.Range(playerPos.y, playerPos.y);
        }
        else
        {
            bulletY = UnityEngine.Random.Range(minBulletY, maxBulletY);
        }
        GameObject b = Instantiate(prefab, new Vector2(bulletSpawnX, bulletY), Quaternion.identity);
        BulletScript bs = b.GetComponent<BulletScript>();
        bs.SetSpeed(UnityEngine.Random.Range(minBulletSpeed, maxBulletSpeed));
        currentBullets++;
    }

    void SpawnGiantBullet()
    {
        GameObject b = Instantiate(bulletPrefabs[1], new Vector2(15, 1), Quaternion.identity);
        BulletScript bs = b.GetComponent<BulletScript>();
        bs.SetSpeed(-10);
        currentBullets++;
    }

    public void ReduceBullets()
    {
        currentBullets--;
    }

    public void SetFirstTouch()
	{
        if (!firstTouch)
        {
            GameObject guy = GameObject.Find("Guy");
            Rigidbody2D guyBody = guy.GetComponent<Rigidbody2D>();
            guyBody.gravityScale = 3;
            firstTouch = true;
            messageBox.enabled = false;
        }
	}


    public void ShowGameOver()
    {
        Instantiate(adMobPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        gameOver = true;
        // A missing key reads as 0, so the first finished game stores 1.
        PlayerPrefs.SetInt("TimesPlayed", PlayerPrefs.GetInt("TimesPlayed") + 1);
        int score = GameObject.Find("ScoreCounter").GetComponent<ScoreCounterScript>().GetScore();
        PlayerPrefs.SetInt("Last Score", score);
        // Saves the score as the new high score only if it beats the stored one.
        CheckHighScore();
        messageBox.enabled = true;
        messageBox.text = "Game Over";
        ShowMenu(true);
        GameObject.Find("AchievementManager").GetComponent<AchievementManager>().SetPlayerDeath();
    }
    
	static bool CheckHighScore()
	{
		int score = GameObject.Find ("ScoreCounter").GetComponent<ScoreCounterScript> ().GetScore ();
		if (score > PlayerPrefs.GetInt ("High Score")) {
            PlayerPrefs.SetInt("High Score", score);
			return true;
		}
		return false;
	}

}
