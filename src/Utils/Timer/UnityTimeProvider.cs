/*
 * Implements ITimeProvider by reading Unity's Time.time and Time.deltaTime on each access, so the
 * values follow the engine's frame clock.
 */
using UnityEngine;

namespace Utils.Timer
{
    public class UnityTimeProvider : ITimeProvider
    {
        public UnityTimeProvider() { }

        public FFP time
        {
            get
            {
                return Time.time;
            }
        }

        public FFP deltaTime
        {
            get
            {
                return Time.deltaTime;
            }
        }
    }
}
