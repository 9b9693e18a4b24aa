/*
 * Sphere overlap queries for colliders, filtered by layer mask.
 */
using UnityEngine;

namespace Utils.Physics
{
	public interface IPhysics
	{
		Collider[] OverlapSphere(Vector3 position, float radius, int layerMask);
	}
}
