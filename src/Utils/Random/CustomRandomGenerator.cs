/*
 * A seeded linear congruential generator: identical seeds give identical sequences, and every
 * value or range draw advances the same state.
 */
using System;
using UnityEngine;

namespace Utils.Random
{
    public class CustomRandomGenerator : IRandomGenerator
    {
        public int InitialSeed { get; private set; }
        const int M = 2147483647;
        const int C = 2147483587;
        const int A = 2147483629;
        int seed;
        
        public CustomRandomGenerator(int seed)
        {
            InitialSeed = seed;
            this.seed = InitialSeed;
        }
        
        public int Next()
        {
            // int arithmetic wraps on overflow; the remainder by M (int.MaxValue) has a magnitude
            // below M, so Abs yields 0 to M - 1.
            seed = Mathf.Abs((A * seed + C) % M);
            return seed;
        }

        public FFP value
        {
            get
            {
                int rand = Next();
                // Divides by 2^31 to scale the result into 0..1.
                return rand / 2147483648.0f;
            }
        }

        public FFP Range(float min, float max)
        {
            float range = max - min;
            return min + range*value;
        }

        public FFP Range(FFP min, FFP max)
        {
            FFP range = max - min;
            return min + range*value;
        }

        public int Range(int min, int max)
        {
            int range = max - min;
            // Truncates toward zero, so Range(0, 10) gives 0 to 9 for draws below 1.
            return (int)(min + range*value);
        }

        public Vector3 insideUnitSphere
        {
            get
            {
                FFP distance = Range(0,0.9f);
                return GetVectorOfSize(distance);
            }
        }

        public Vector3 onUnitSphere
        {
            get
            {
                return GetVectorOfSize(1.0f);
            }
        }

        public Vector3 GetVectorOfSize(FFP distance)
        {
            // Splits the squared length into three non-negative parts and takes their roots with
            // random signs, so the vector's length equals distance. For distance 1, x = 0.36 and y
            // = 0.32 leave z = 0.32, giving components 0.6, about 0.566 and about 0.566.
            FFP sqrDistance = distance*distance;
            FFP x = Range(0,sqrDistance);
            FFP y = (sqrDistance - x)*value;
            FFP z = sqrDistance - (x + y);

            Vector3 res = new Vector3(Mathf.Sqrt((float)x) * Mathf.Sign((float)Range(-1f, 1f)), Mathf.Sqrt((float)y) * Mathf.Sign((float)Range(-1f, 1f)), Mathf.Sqrt((float)z) * Mathf.Sign((float)Range(-1f, 1f)));            
            
            return res;
        }
    }
}
