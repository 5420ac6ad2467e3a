// Stand-in for the Unity packages the scripts use (UnityEngine.UI, TextMeshPro, Cinemachine, the NavMesh
// agent, scene loading and UnityEvents) so that the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T value) { foreach (var call in listeners.ToArray()) call(value); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new();
    }

    public class Slider : Behaviour
    {
        float _value;
        public readonly UnityEvent<float> onValueChanged = new();

        public float value
        {
            get => _value;
            // No range here: 10 or 50 is kept as set, whereas Unity's Slider clamps value to
            // minValue..maxValue, 0 to 1 by default.
            set { if (_value == value) return; _value = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : Behaviour
    {
        public readonly UnityEvent<string> onEndEdit = new();
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : Behaviour
    {
        public LensSettings m_Lens;
    }
}

namespace UnityEngine.AI
{
    // there is no navmesh here: the agent goes straight to its destination
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination is Vector3 target)
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the running scene's objects go, and the host builds the named one
        public static void LoadScene(string name) => Engine.Load(name);
    }
}
