// Stand-in for the Unity engine (UnityEngine) so that the game's scripts run here: time, input fed by
// the host, the camera, simple sphere physics, animator and material values, player prefs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1, time;
        public const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame lasts the fixed step times timeScale here, so Update sees the same deltaTime
        /// as FixedUpdate; in Unity it is the real frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode { Mouse0, Mouse1 }

    // fed by the host frame by frame; a key or button is down only in the frame it is pressed
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<string> held = new(), pressed = new();

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetButtonDown(string button) => pressed.Contains(button);
        /// <summary>
        /// An axis the host did not feed reads 0 here, whereas Unity throws for an axis not set up
        /// in its Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axis) => axes.GetValueOrDefault(axis);

        public static void Release() { axes.Clear(); held.Clear(); pressed.Clear(); }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        // editor drawing: nothing to draw here
        public static void DrawRay(Vector3 start, Vector3 direction, Color color = default) { }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> values = new();
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.GetValueOrDefault(key, "");
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first Camera in the scene, while Unity's Camera.main takes the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // an orthographic camera: the ray starts on the screen's point and goes the way the camera looks
        public Ray ScreenPointToRay(Vector3 point)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var origin = transform.position + transform.right * ((point.x - Screen.width / 2f) * unit) + transform.up * ((point.y - Screen.height / 2f) * unit);
            return new Ray(origin, transform.forward);
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        internal override Component Clone() => new Animator { enabled = enabled };
    }

    public class Material
    {
        public readonly Dictionary<string, float> floats = new();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class MeshRenderer : Component
    {
        Material _material;
        public bool enabled = true;
        // each renderer has its own material, as Unity's .material gives
        public Material material => _material ??= new Material();
        internal override Component Clone()
        {
            var copy = new MeshRenderer { enabled = enabled };
            foreach (var value in material.floats) copy.material.SetFloat(value.Key, value.Value);
            return copy;
        }
    }

    // colliders are spheres round their object's position
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new();

        static List<Collider> Colliders() => Engine.objects.SelectMany(o => o.components.OfType<Collider>()).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, ~0);

        // the nearest hit along the ray, skipping a collider the ray starts inside
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = maxDistance };
            foreach (var collider in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var toCenter = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction), r2 = collider.radius * collider.radius;
                float squared = Vector3.Dot(toCenter, toCenter), aside2 = squared - along * along;
                if (squared < r2 || along < 0 || aside2 > r2) continue;
                float distance = along - MathF.Sqrt(r2 - aside2);
                if (distance <= hit.distance) hit = new RaycastHit { collider = collider, distance = distance };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();

        // one physics step: rigidbodies move, triggers that start to overlap are told so
        internal static void Step()
        {
            foreach (var body in Engine.objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            var colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unity needs a Rigidbody on one of the two for trigger messages; this stub
                    // needs only that one collider be a trigger.
                    bool overlap = (a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                    if (!overlap) touching.Remove((a, b));
                    else if (touching.Add((a, b))) { Tell(a, b); Tell(b, a); }
                }
        }

        static void Tell(Collider self, Collider other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, "OnTriggerEnter", other);
        }
    }
}
