// Stand-in for the Unity engine: vectors, colours, maths, random numbers, layers and keys, written here from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Vectors, colours and bounds are plain records with value equality, carrying only the
    /// operators the scripts use.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public record struct Vector4(float x, float y, float z, float w);

    public record struct Color(float r, float g, float b, float a);

    public record struct Bounds(Vector3 center, Vector3 size);

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Repeat(float t, float length) => Math.Clamp(t - MathF.Floor(t / length) * length, 0f, length);

        public static float Pow(float f, float p) => MathF.Pow(f, p);

        public static float Abs(float f) => Math.Abs(f);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public struct LayerMask
    {
        // Unity's built-in layers; each other name takes the next user layer, from 8.
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        /// <summary>
        /// An unknown name is added as a new layer here; Unity returns -1 for it.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
