// Stand-in for the Unity engine's values, time, log, saved settings, audio, animation, physics
// and inspector attributes: only what the scripts call, doing that work here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // As in Unity, == compares within a tolerance, which no hash code can match.
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // As in Unity, vectors less than 1e-5 apart are equal.
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * part, current.y + (target.y - current.y) * part, current.z + (target.z - current.z) * part);
        }

        static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }
#pragma warning restore CS0660, CS0661

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Time
    {
        // Set for each frame by EngineLoop.RunFrame: the frame's length times timeScale.
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    // The log goes to the console.
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    // Saved settings, kept in memory here.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// This is fixed here, while Unity returns the identifier set in the player settings.
        /// </summary>
        public static string identifier => "com.DefaultCompany.Game";
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// This is a plain field here; Unity's material property makes and returns a per-renderer
        /// copy of the shared material.
        /// </summary>
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying then stays true until Stop, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // As in Unity, a new "One shot audio" object at the point plays the clip.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            // Unity applies the volume and destroys this object once the clip ends; this stub
            // ignores the volume and keeps the object.
            var shot = new GameObject("One shot audio");
            shot.transform.position = position;
            var source = shot.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    public class Animation : Behaviour
    {
        string playing;

        /// <summary>
        /// This always returns true here, while Unity returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => playing == name;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored: Unity adds the required component along with this one, and this
        /// stub does not.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
