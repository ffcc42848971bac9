using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Utility
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Values read back from transforms and colours are compared within this margin.
        /// </summary>
        private const float Tolerance = 0.001f;

        /// <summary>
        /// Whether the value sits on the other one. Used for positions, scales, euler angles and
        /// alphas alike.
        /// </summary>
        public static bool EqualPosition(this Vector3 value, Vector3 other)
        {
            return value.x.EqualPosition(other.x) && value.y.EqualPosition(other.y) && value.z.EqualPosition(other.z);
        }

        public static bool EqualPosition(this Vector2 value, Vector2 other)
        {
            return value.x.EqualPosition(other.x) && value.y.EqualPosition(other.y);
        }

        public static bool EqualPosition(this float value, float other)
        {
            return Math.Abs(value - other) < Tolerance;
        }

        /// <summary>
        /// The direct children of the transform, as GameObjects.
        /// </summary>
        public static IEnumerable<GameObject> GetChildren(this Transform transform)
        {
            for (int i = 0; i < transform.childCount; i++)
                yield return transform.GetChild(i).gameObject;
        }
    }
}
