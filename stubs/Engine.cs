// Stand-in for the Unity engine's player loop, 2D physics and scene loading (UnityEngine.SceneManagement), driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// The host fills scenes in build order; a load takes effect at the start of the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static (string name, Action build)[] scenes;
        public static List<GameObject> objects = new List<GameObject>();
        internal static int loaded = -1, pending = -1;

        public static Scene GetActiveScene() => new Scene { name = scenes[loaded].name };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(scenes, s => s.name == sceneName));
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Each frame: the pending scene load (OnDestroy for the old scene's scripts), Start for new
    /// scripts, a physics step, Update, the coroutines that are due, then the objects destroyed during
    /// the frame are removed.
    /// </summary>
    public static class Engine
    {
        const float step = 1 / 60f;
        internal static List<GameObject> doomed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator body, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++)
                Frame();
        }

        public static void Tap()
        {
            Input.pressed = true;
            Frame();
        }

        /// <summary>
        /// Taps the nth active button of that name; false when there is none.
        /// </summary>
        public static bool Click(string name, int n = 1)
        {
            var button = SceneManager.objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
            if (button == null)
                return false;
            Input.pressed = EventSystem.current.overUI = true;
            button.onClick(button.gameObject);
            Frame();
            return true;
        }

        public static void Frame()
        {
            if (SceneManager.pending >= 0)
                Load();
            var live = SceneManager.objects.Where(o => o.activeInHierarchy).ToList();
            var scripts = live.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts)
                if (started.Add(script))
                    Send(script, "Start");
            float dt = step * Time.timeScale;
            Time.time += dt;
            Physics(live, dt);
            foreach (var script in scripts.Where(s => s.gameObject.activeInHierarchy))
                Send(script, "Update");
            foreach (var routine in routines.ToList())
                if (Time.time >= routine.wake && routines.Remove(routine))
                    Resume(routine.owner, routine.body);
            foreach (var obj in doomed)
                Remove(obj);
            doomed.Clear();
            Input.pressed = EventSystem.current.overUI = false;
        }

        /// <summary>
        /// Runs the coroutine up to its next yield; WaitForSeconds counts scaled time.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Load()
        {
            SceneManager.loaded = SceneManager.pending;
            SceneManager.pending = -1;
            foreach (var script in SceneManager.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
                Send(script, "OnDestroy");
            SceneManager.objects.Clear();
            routines.Clear();
            started.Clear();
            contacts.Clear();
            doomed.Clear();
            SceneManager.scenes[SceneManager.loaded].build();
        }

        static void Remove(GameObject obj)
        {
            SceneManager.objects.Remove(obj);
            routines.RemoveAll(r => r.owner.gameObject == obj);
            foreach (var child in obj.transform.children)
                Remove(child.gameObject);
        }

        /// <summary>
        /// Gravity pulls 9.81 down times gravityScale; boxes that begin to overlap meet once, as a
        /// trigger when either is one, else as a collision that stops the body.
        /// </summary>
        static void Physics(List<GameObject> live, float dt)
        {
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.position = new Vector2(body.position.x + body.velocity.x * dt, body.position.y + body.velocity.y * dt);
            }
            var boxes = live.SelectMany(o => o.GetComponents<BoxCollider2D>()).Where(b => b.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    Vector3 p = a.transform.position, q = b.transform.position;
                    if (Math.Abs(p.x - q.x) * 2 >= a.size.x + b.size.x || Math.Abs(p.y - q.y) * 2 >= a.size.y + b.size.y)
                        continue;
                    touching.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        Rest(a, b);
                        Rest(b, a);
                    }
                    if (!contacts.Contains((a, b)) && !contacts.Contains((b, a)))
                    {
                        Meet(a, b);
                        Meet(b, a);
                    }
                }
            contacts = touching;
        }

        /// <summary>
        /// A body stays on the surface of a solid box that has no body of its own.
        /// </summary>
        static void Rest(BoxCollider2D self, BoxCollider2D ground)
        {
            var body = self.GetComponent<Rigidbody2D>();
            if (body == null || ground.GetComponent<Rigidbody2D>() != null)
                return;
            float side = Math.Sign(self.transform.position.y - ground.transform.position.y);
            body.position = new Vector2(body.position.x, ground.transform.position.y + side * ((self.size.y + ground.size.y) / 2 - 0.01f));
            if (body.velocity.y * side < 0)
                body.velocity.y = 0;
        }

        static void Meet(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (var script in self.gameObject.GetComponents<MonoBehaviour>())
                Send(script, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
        }

        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }
}
