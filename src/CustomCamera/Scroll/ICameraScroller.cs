/*
 * A scroll starts from a point and a delta, and then each Update call takes elapsed time and the
 * current position and returns a new position.
 */
using UnityEngine;

namespace CustomCamera.Scroll
{
	public interface ICameraScroller
	{
		void StartScroll(Vector3 startPoint, Vector3 delta);
		Vector3 Update(float elapsedTime, Vector3 currentPos);

		bool Moving
		{
			get;
		}


	}
}
