/*
 * Random source giving fixed-point values, unit vectors and ranges.
 */
using UnityEngine;

namespace Utils.Random
{
	public interface IRandomGenerator
	{
		FFP value { get; }
		Vector3 insideUnitSphere { get; }
		Vector3 onUnitSphere { get; }
		FFP Range(float min, float max);
		int Range(int min, int max);
	}
}
