// Stand-in for Apex Path's dynamic obstacle: no path grid exists here, so the obstacle only
// records how it is told to update.
using UnityEngine;

namespace Apex.WorldGeometry
{
    public class DynamicObstacle : MonoBehaviour
    {
        public enum UpdateMode
        {
            OnInterval,
            OnRequest
        }

        public UpdateMode updateMode;

        public int updateRequests { get; private set; }
        public float? lastInterval { get; private set; }
        public bool lastRepeat { get; private set; }

        public void ActivateUpdates(float? interval, bool repeat)
        {
            updateRequests++;
            lastInterval = interval;
            lastRepeat = repeat;
        }
    }
}
