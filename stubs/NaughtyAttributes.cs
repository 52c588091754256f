// Stand-in for NaughtyAttributes: the inspector attributes the scripts carry, which only the Unity editor reads.
using System;

namespace NaughtyAttributes
{
    public class MinValueAttribute : Attribute
    {
        /// <summary>
        /// The limit is dropped here; NaughtyAttributes keeps it for the inspector.
        /// </summary>
        public MinValueAttribute(float minValue)
        {
        }
    }

    public class MaxValueAttribute : Attribute
    {
        public MaxValueAttribute(float maxValue)
        {
        }
    }

    public class RequiredAttribute : Attribute
    {
    }
}
