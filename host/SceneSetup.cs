/*
 * Fills SceneManager.scenes with one builder per scene, and Engine calls the builder after it
 * clears the old scene's objects. Builders make scene objects through Obj, which registers them
 * where Engine frames and GameObject.Find can reach them. They also set the fields the game
 * scripts read. Prefabs (bullets, the digit, the icon, AdMob) are built with new GameObject alone,
 * so they stay outside the scene until Instantiate clones them into it. Button<T> wires each
 * button so that a click runs an action on the T found on the clicked object.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects by build index, as the engine would load them, with the values that
/// the scripts read.
/// </summary>
public static class SceneSetup
{
    public static void Register()
    {
        // Array order fixes the build indexes, so Splash must stay first for LoadScene(0);
        // LoadScene(string) finds the index by matching these names.
        SceneManager.scenes = new (string, Action)[]
        {
            ("Splash", () => Obj("Developer").AddComponent<DeveloperScript>()),
            ("Menu", Menu),
            ("Game", Game),
            ("Achievements", Achievements),
            ("AchievementsDetail", AchievementsDetail),
            ("Score", Score),
        };
    }

    static void Menu()
    {
        Obj("MenuManager").AddComponent<MenuManager>();
        Button<LoadOnClick>(Obj("Play"), l => l.LoadLevel("Game"));
        Button<LoadOnClick>(Obj("Achievements"), l => l.LoadLevel("Achievements"));
        Button<LoadOnClick>(Obj("Score"), l => l.LoadLevel("Score"));
        Button<LoadOnClick>(Obj("Leaderboards"), l => l.ShowLeaderboards());
        Button<LoadOnClick>(Obj("Exit"), l => l.ExitGame());
        // mute and notMute are placeholder sprites named by their paths, which the tests and Show
        // read back by name.
        var mute = Button<MuteButtonScript>(Obj("Mute"), m => m.onClick());
        mute.gameObject.AddComponent<Image>();
        mute.mute = Resources.Load<Sprite>("mute");
        mute.notMute = Resources.Load<Sprite>("notMute");
        Button<PlayerPrefsScript>(Obj("Clear"), p => p.clearUserPrefs());
    }

    static void Game()
    {
        var manager = Obj("GameManager").AddComponent<GameManager>();
        // The ranges set here pair a minimum with a maximum: y from -3 to 4, speed from -7 to -4
        // (both negative), and interval from 0.5 to 1.5 seconds.
        manager.maxBullets = 4;
        manager.bulletSpawnX = 10;
        manager.minBulletY = -3;
        manager.maxBulletY = 4;
        manager.minBulletSpeed = -7;
        manager.maxBulletSpeed = -4;
        manager.bulletMinInterval = 0.5f;
        manager.bulletMaxInterval = 1.5f;
        // The tests instantiate index 0 as the ordinary bullet. The two tags match the two
        // BulletDestroyer objects built below, one for each tag.
        manager.bulletPrefabs = new[] { Bullet("Bullet", "Enemy", 0.6f, 0.3f), Bullet("GiantBullet", "Giant Enemy", 3, 3) };
        manager.adMobPrefab = new GameObject("AdMob");

        // The guy starts at x -5 tagged Player; tests clear the tag to make it survive.
        var guy = Obj("Guy", -5, 0, "Player");
        // A solid box that is not a trigger, so Engine.Rest keeps it on top of the Floor, and
        // touching the floor sends OnCollisionEnter2D rather than a trigger.
        Body(guy, 0.8f, 0.8f, false);
        guy.AddComponent<Animator>();
        guy.AddComponent<AudioSource>();
        var player = guy.AddComponent<PlayerScript>();
        player.jump = Resources.Load<AudioClip>("jump");
        player.die = Resources.Load<AudioClip>("die");
        player.speed = 7;

        var counter = Obj("ScoreCounter", -7, 0);
        // A trigger 20 high at x -7 meets any bullet crossing that x. For example, a bullet at y 8
        // overlaps because 8 times 2 is 16, which is less than 20 plus 0.3.
        Box(counter, 0.2f, 20, true);
        var score = counter.AddComponent<ScoreCounterScript>();
        // Sprites load with the names "0" to "9", so numbers[d] is the sprite for digit d and its
        // name prints as that digit.
        score.numbers = Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>(i.ToString())).ToArray();
        score.digitPrefab = new GameObject("Digit");
        score.digitPrefab.AddComponent<SpriteRenderer>().sprite = score.numbers[0];

        Obj("AchievementManager").AddComponent<AchievementManager>().achievementSound = Resources.Load<AudioClip>("achievement");
        Label("AchievementText", Obj("Achievement"));
        Obj("MessageBox").AddComponent<GUIText>();

        var floor = Obj("Floor", 0, -4.5f);
        // At y -4.5, 40 wide, solid and without a body, so Engine.Rest holds bodies on its top
        // surface instead of letting them fall through.
        Box(floor, 40, 1, false);
        floor.AddComponent<ScrollingFloor>();
        foreach (var tag in new[] { "Enemy", "Giant Enemy" })
        {
            // One destroyer per bullet tag, each a 20-high trigger at x -10, to the left of the
            // score counter.
            var destroyer = Obj("BulletDestroyer", -10, 0, tag);
            Box(destroyer, 1, 20, true);
            destroyer.AddComponent<BulletDestroyerScript>();
        }
        foreach (var x in new[] { 0, 6 })
        {
            var cloud = Obj("Cloud", x, 3, "Cloud");
            // Trigger bodies, so clouds never rest on or push against solid boxes.
            Body(cloud, 2, 1, true);
            cloud.AddComponent<CloudScript>();
        }
        var recycler = Obj("CloudRecycler", -12, 0);
        Box(recycler, 1, 20, true);
        recycler.AddComponent<CloudRecyclerScript>();

        Button<LoadOnClick>(Obj("Retry"), l => l.LoadLevel("Game"));
        Button<LoadOnClick>(Obj("ReturnMenu"), l => l.LoadLevel("Menu"));
        Button<LoadOnClick>(Obj("Share"), l => l.ShareOnTwitter());
        Button<LoadOnClick>(Obj("ShareLeaderboard"), l => l.SendToLeaderboard("High Score"));
        var pause = Button<PauseButtonScript>(Obj("Pause"), p => p.onClick());
        pause.play = Resources.Load<Sprite>("play");
        pause.pause = Resources.Load<Sprite>("pause");
        // The pause button starts showing the pause sprite; tests read its sprite name to tell the
        // two states apart.
        pause.gameObject.AddComponent<Image>().sprite = pause.pause;
    }

    static void Achievements()
    {
        var menu = Obj("AchievementMenu").AddComponent<AchievementMenuScript>();
        menu.buttonPrefab = new GameObject("Icon");
        menu.buttonPrefab.AddComponent<Image>();
        // Each icon cloned from this prefab shares the click delegate, but the delegate looks up
        // TitleDescriptionScript on the clicked clone, so each icon opens its own detail.
        Button<TitleDescriptionScript>(menu.buttonPrefab, t => t.achievementDetail());
        menu.canvas = Obj("Canvas").transform;
        Back("Menu");
    }

    static void AchievementsDetail()
    {
        var detail = Obj("AchievementDetail").AddComponent<AchievementDetailManagerScript>();
        detail.titleText = Label("Title");
        detail.descriptionText = Label("Description");
        Back("Achievements");
    }

    static void Score()
    {
        Obj("ScoreManager").AddComponent<ScoreManager>();
        Label("HighScoreText", Obj("HighScore"));
        Back("Menu");
    }

    /// <summary>
    /// Only objects added to SceneManager.objects are framed by Engine and found by
    /// GameObject.Find; the position's z is always 0.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        SceneManager.objects.Add(obj);
        return obj;
    }

    /// <summary>
    /// The Button is added before T, and the click finds T at click time on the object it receives
    /// rather than capturing this instance. This keeps a cloned button tied to its clone's
    /// component.
    /// </summary>
    static T Button<T>(GameObject obj, Action<T> onClick) where T : Component, new()
    {
        obj.AddComponent<Button>().onClick = clicked => onClick(clicked.GetComponent<T>());
        return obj.AddComponent<T>();
    }

    static void Back(string scene) => Button<LoadOnClick>(Obj("Back"), l => l.LoadLevel(scene));

    /// <summary>
    /// With a parent, the label is active only while its parent is, so hiding the parent hides the
    /// label too.
    /// </summary>
    static Text Label(string name, GameObject parent = null)
    {
        var label = Obj(name);
        label.transform.SetParent(parent?.transform);
        return label.AddComponent<Text>();
    }

    static GameObject Bullet(string name, string tag, float width, float height)
    {
        var bullet = new GameObject(name) { tag = tag };
        Body(bullet, width, height, true);
        bullet.AddComponent<BulletScript>();
        return bullet;
    }

    static void Body(GameObject obj, float width, float height, bool trigger)
    {
        // Gravity starts at zero, so the body moves only by its velocity until something raises
        // gravityScale (tests set 3).
        obj.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(obj, width, height, trigger);
    }

    static void Box(GameObject obj, float width, float height, bool trigger)
    {
        var box = obj.AddComponent<BoxCollider2D>();
        // Size is the full width and height; Engine's overlap test compares twice the centre
        // distance with the sum of two sizes.
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }
}
