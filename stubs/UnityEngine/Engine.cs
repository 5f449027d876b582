// A plain stand-in for the Unity engine, which is not rebuilt here: the frame loop, time, input,
// scene loading and plain box physics. Engine and the setters on Input are the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // Receives what a player would see and hear, a line each; null leaves the lines off.
        public static Action<string> Output;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        internal static void Log(string line) => Output?.Invoke($"{Time.time,7:F2} {line}");

        // Plays one frame: Start, physics, Update, coroutines, then the destroys that are due.
        public static void Step()
        {
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // Physics moves once per frame by deltaTime, unlike Unity, which steps physics on its
            // own fixed timestep.
            Physics2D.Simulate();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < Time.frameCount && Time.time >= routine.resumeAt)
                {
                    routines.Remove(routine);
                    Run(routine);
                }
            }
            var due = destroys.FindAll(d => d.time <= Time.time);
            destroys.RemoveAll(d => d.time <= Time.time);
            due.ForEach(d => d.obj.Kill());
        }

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                Step();
            }
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

        internal static void Run(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
                routine.frame = Time.frameCount;
                routines.Add(routine);
            }
        }

        // Awake for each behaviour of an active hierarchy that has not had it.
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            gameObject.transform.children.ToList().ForEach(c => Wake(c.gameObject));
        }

        internal static void Load(string name)
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            Physics2D.Clear();
            Scenes[name]();
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.Load(name);
    }

    // Game time at 60 frames a second.
    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time => frameCount / 60f;
        /// <summary>
        /// Fixed at 1/60 of a second, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
        static readonly HashSet<string> held = new HashSet<string>();

        /// <summary>
        /// A name never set gives 0 here, unlike Unity, which throws for an axis that is not set up
        /// in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButtonDown(string buttonName) => downFrames.GetValueOrDefault(buttonName, -1) == Time.frameCount;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // A button goes down in the next frame after it is pressed.
        public static void SetButton(string buttonName, bool pressed)
        {
            if (!pressed)
            {
                held.Remove(buttonName);
            }
            else if (held.Add(buttonName))
            {
                downFrames[buttonName] = Time.frameCount + 1;
            }
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with a fixed 1, so every run repeats the same numbers, unlike Unity, which seeds
        /// its generator differently at each start.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    // Bodies move without gravity; boxes that start to overlap, one of them with a body, call
    // OnCollisionEnter2D on both sides; a body is pushed out and bounces off the other.
    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        internal static void Clear()
        {
            ignored.Clear();
            contacts.Clear();
        }

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                body.transform.rotation = Quaternion.Euler(0, 0, body.angularVelocity * Time.deltaTime) * body.transform.rotation;
            }
            BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if ((bodyA is null && bodyB is null) || ignored.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)))
                    {
                        continue;
                    }
                    Vector3 from = b.transform.position - a.transform.position;
                    // Boxes are taken as unrotated, so a turned ship keeps an upright box, unlike
                    // Unity, where a BoxCollider2D turns with its transform.
                    Vector2 sizeA = Size(a), sizeB = Size(b);
                    float overlapX = (sizeA.x + sizeB.x) / 2 - Mathf.Abs(from.x), overlapY = (sizeA.y + sizeB.y) / 2 - Mathf.Abs(from.y);
                    if (overlapX <= 0 || overlapY <= 0)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    // The normal points from b to a, along the axis of least overlap.
                    Vector2 normal = overlapX < overlapY ? new Vector2(from.x > 0 ? -1 : 1, 0) : new Vector2(0, from.y > 0 ? -1 : 1);
                    // Each body takes the share of the push that the other's mass gives it; a body
                    // without another body takes it all.
                    float shareA = bodyB is null ? 1 : bodyA is null ? 0 : bodyB.mass / (bodyA.mass + bodyB.mass);
                    float depth = Mathf.Min(overlapX, overlapY);
                    Vector2 velocityA = bodyA?.velocity ?? new Vector2(), velocityB = bodyB?.velocity ?? new Vector2();
                    PushOut(bodyA, normal, depth, velocityB, shareA);
                    PushOut(bodyB, -normal, depth, velocityA, 1 - shareA);
                    if (!contacts.Contains((a, b)))
                    {
                        Enter(a.gameObject, b.gameObject);
                        Enter(b.gameObject, a.gameObject);
                    }
                }
            }
            contacts = touching;
        }

        static Vector2 Size(BoxCollider2D box)
        {
            Vector3 scale = box.transform.lossyScale;
            return new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y));
        }

        // Moves the body out and bounces it off the other, as an elastic hit between the two masses.
        static void PushOut(Rigidbody2D body, Vector2 normal, float depth, Vector2 otherVelocity, float share)
        {
            if (body is null)
            {
                return;
            }
            body.transform.position += (Vector3)(normal * depth * share);
            float closing = Vector2.Dot(body.velocity - otherVelocity, normal);
            if (closing < 0)
            {
                body.velocity -= 2 * share * closing * normal;
            }
        }

        static void Enter(GameObject self, GameObject other)
        {
            foreach (MonoBehaviour behaviour in self.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call("OnCollisionEnter2D", new Collision2D { gameObject = other });
            }
        }
    }
}
