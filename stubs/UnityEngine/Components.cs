// Stand-in for the Unity engine's built-in components and assets. Physics parts hold what the trigger test needs;
// device and renderer parts keep what they are given and print one line for what they are asked to do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3[] HalfAxes()
        {
            Quaternion r = transform.rotation;
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            return new[] { r * new Vector3(Math.Abs(s.x), 0, 0), r * new Vector3(0, Math.Abs(s.y), 0), r * new Vector3(0, 0, Math.Abs(s.z)) };
        }
    }

    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public void PlayDelayed(float delay) => Debug.Log("AudioSource plays " + clip?.name + " (volume " + volume + ", delay " + delay + ", loop " + loop + ")");
    }

    public class Animator : Behaviour
    {
        /// <summary>The last trigger set, kept by the stand-in.</summary>
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            Debug.Log("Animator " + gameObject.name + " trigger " + name);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class ParticleSystem : Component
    {
        /// <summary>Set from the prefab; read back through main.</summary>
        public float startDelay;
        public float startLifetime = 5;

        public MainModule main => new MainModule { startDelayMultiplier = startDelay, startLifetimeMultiplier = startLifetime };

        public struct MainModule
        {
            public float startDelayMultiplier;
            public float startLifetimeMultiplier;
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) => Debug.Log("Gizmos sphere " + center + " radius " + radius + " " + color);
        public static void DrawWireSphere(Vector3 center, float radius) => Debug.Log("Gizmos wire sphere " + center + " radius " + radius + " " + color);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
    }
}
