/*
 * Implements IRandomGenerator by forwarding to UnityEngine.Random's shared global state, so draws
 * cannot be replayed per instance the way CustomRandomGenerator's can.
 */
using UnityEngine;

namespace Utils.Random
{
    public class UnityRandomGenerator : IRandomGenerator
    {
        public Vector3 insideUnitSphere
        {
            get
            {
                return UnityEngine.Random.insideUnitSphere;
            }
        }

        public Vector3 onUnitSphere
        {
            get
            {
                return UnityEngine.Random.onUnitSphere;
            }
        }

        public FFP value
        {
            get
            {
                return UnityEngine.Random.value;
            }
        }

        public FFP Range(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// The int overload excludes max, while the float overload includes it.
        /// </summary>
        public int Range(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
