using UnityEngine;

namespace Utils.Timer
{
    public class UnityTimeProvider : ITimeProvider
    {
        public UnityTimeProvider() { }

        public global::FFP time
        {
            get
            {
                return Time.time;
            }
        }

        public global::FFP deltaTime
        {
            get
            {
                return Time.deltaTime;
            }
        }
    }
}
