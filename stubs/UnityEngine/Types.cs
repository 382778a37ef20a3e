// Stand-in for the Unity engine: vectors, random numbers, colliders, animators and sound, with no sound device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    /// <summary>A circle of the given radius around its object's position.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    /// <summary>Keeps each parameter set on it, for the screen to show.</summary>
    public class Animator : Component
    {
        public AnimatorUpdateMode updateMode;
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }
    }

    /// <summary>There is no sound device: playing prints the clip's name.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => PlayClipAtPoint(clip, transform.position);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("Sound: " + clip?.name);
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }
}
