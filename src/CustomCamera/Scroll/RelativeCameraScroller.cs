/*
 * Computes camera drift after a swipe with exponential slowdown, keeping x and z inside a
 * rectangle.
 */
using UnityEngine;

namespace CustomCamera.Scroll
{
    public class RelativeCameraScroller : ICameraScroller
    {
        protected Vector3 movementVector;
        protected float impulseFactor;
        protected float decelerationFactor;
        protected Rect bounds;
        
        protected bool moving;

        public RelativeCameraScroller(float impulseFactor, float decelerationFactor, Rect bounds)
        {
            this.impulseFactor = impulseFactor;
            this.decelerationFactor = decelerationFactor;
            this.bounds = bounds;
        }

        public void StartScroll(Vector3 startPoint, Vector3 delta)
        {
            // Unlike the absolute scroller, the first step is not capped.
            movementVector = delta * impulseFactor;

			moving = true;
        }

        /// <summary>
        /// Raising decelerationFactor to the power deltaTime shrinks the step by decelerationFactor
        /// over each second at any frame rate. With 0.1, a step of 1 falls to about 0.1 after one
        /// second. Each step is added once per frame unscaled, and the Rect's y range clamps world
        /// z.
        /// </summary>
        public Vector3 Update(float elapsedTime, Vector3 currentPos)
        {
            // apply deceleration
            float deceleration = Mathf.Pow(decelerationFactor, Time.deltaTime);
            movementVector *= deceleration;

            // apply drift
            currentPos.x = currentPos.x + movementVector.x;
            currentPos.z = currentPos.z + movementVector.z;

            // clamp positions within bounds
            currentPos.x = Mathf.Clamp(currentPos.x, bounds.xMin, bounds.xMax);
            currentPos.z = Mathf.Clamp(currentPos.z, bounds.yMin, bounds.yMax);

			// Exponential decay only reaches exactly zero through float underflow, so below 0.05 per
			// frame the drift is treated as finished.
			moving = movementVector.magnitude > 0.05f;

            return currentPos;
        }

        public bool Moving
        {
            get { return moving; }
        }
    }
}
