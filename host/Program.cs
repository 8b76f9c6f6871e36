/*
 * A console host that plays the game from typed commands. It loads the first scene and runs one
 * frame so the splash scene exists, then prints the state. After that, each input line taps the
 * field, clicks a named button or runs frames for some seconds through Engine, and then calls Show
 * again. The loop stops at the end of input, or once Application.Quit has cleared isPlaying.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// With the invariant culture, the "0.00" formats print a dot and float.TryParse reads "1.5" the
// same way on every machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
SceneSetup.Register();
SceneManager.LoadScene(0);
// LoadScene only marks index 0 as pending; this frame builds the splash scene and starts its
// scripts, so the first Show has objects to print.
Engine.Frame();
Show();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 1 && words[0] == "tap")
        Engine.Tap();
    else if (words.Length > 1 && words[0] == "click" && int.TryParse(words.ElementAtOrDefault(2) ?? "1", out int n))
    {
        if (!Engine.Click(words[1], n))
            Console.WriteLine("no button " + words[1]);
    }
    else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
        Engine.Run(seconds);
    else
    {
        Console.WriteLine("commands: tap | click NAME [N] | wait SECONDS");
        // Skipping Show here makes a bad command print only the usage line.
        continue;
    }
    Show();
}

static void Show()
{
    var shown = SceneManager.objects.Where(o => o.activeInHierarchy).ToList();
    Console.WriteLine($"[{SceneManager.GetActiveScene().name}] {Time.time:0.00} s");
    foreach (var obj in shown)
    {
        // A Text component wins over a GUIText, and a GUIText is printed only while it is enabled.
        var text = obj.GetComponent<Text>()?.text ?? (obj.GetComponent<GUIText>() is { enabled: true } gui ? gui.text : null);
        if (!string.IsNullOrEmpty(text))
            Console.WriteLine($"  text {obj.name}: {text}");
        if (obj.GetComponent<Image>() is Image image)
            Console.WriteLine($"  image {obj.name}: {image.sprite?.name}{(image.color.a < 1 ? " (dimmed)" : "")}");
    }
    // Sorting the Digit objects by x makes the printed score read left to right.
    var digits = shown.Where(o => o.name == "Digit").OrderBy(o => o.transform.position.x).Select(o => o.GetComponent<SpriteRenderer>().sprite.name);
    if (digits.Any())
        Console.WriteLine("  score: " + string.Concat(digits));
    if (GameObject.Find("Guy") is GameObject guy)
        Console.WriteLine($"  guy: height {guy.transform.position.y:0.0}, tilt {guy.transform.rotation.eulerAngles.z}");
    var bullets = shown.Where(o => o.GetComponent<BulletScript>() != null).Select(o => $"{o.name} {o.transform.position.x:0.0},{o.transform.position.y:0.0}");
    if (bullets.Any())
        Console.WriteLine("  bullets: " + string.Join("  ", bullets));
    if (GameObject.Find("AdMob") != null)
        Console.WriteLine("  ad shown");
    Console.WriteLine("  buttons: " + string.Join(" ", shown.Where(o => o.GetComponent<Button>() != null).Select(o => o.name)));
}
