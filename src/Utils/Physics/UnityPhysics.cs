/*
 * Implements IPhysics by passing sphere overlap queries straight to Unity's physics engine.
 */
using UnityEngine;

namespace Utils.Physics
{
    public class UnityPhysics : IPhysics
    {
        public UnityPhysics() { }

        public Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return UnityEngine.Physics.OverlapSphere(position, radius, layerMask);
        }
    }
}
