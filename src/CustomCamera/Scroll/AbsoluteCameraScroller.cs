/*
 * Computes camera drift after a swipe, slowing by a fixed amount per second and keeping x and z
 * inside a rectangle.
 */
using UnityEngine;

namespace CustomCamera.Scroll
{
    public class AbsoluteCameraScroller : ICameraScroller
    {
        protected Vector3 movementVector;
        protected float impulseFactor;
        protected float decelerationSpeed;
        protected Rect bounds;
        protected float maxInitialImpulse;

        protected bool moving;

        public AbsoluteCameraScroller(float impulseFactor, float decelerationSpeed, Rect bounds, float maxInitialImpulse)
        {
            this.impulseFactor = impulseFactor;
            this.decelerationSpeed = decelerationSpeed;
            this.bounds = bounds;
            this.maxInitialImpulse = maxInitialImpulse;
        }

        public void StartScroll(Vector3 startPoint, Vector3 delta)
        {
            // The first per-frame step is delta times impulseFactor, capped at a length of
            // maxInitialImpulse.
            movementVector = delta * impulseFactor;
            movementVector = Vector3.ClampMagnitude(movementVector, maxInitialImpulse);
            moving = true;
        }

        /// <summary>
        /// Speed drops linearly by decelerationSpeed per second, using Time.deltaTime rather than
        /// elapsedTime. A step of 10 with speed 20 at 60 fps loses about 0.33 per frame and stops
        /// after about 30 frames. The step is added once per frame without scaling. The Rect's y
        /// range clamps world z, and y passes through unchanged.
        /// </summary>
        public Vector3 Update(float elapsedTime, Vector3 currentPos)
        {
            // apply deceleration
            movementVector = Vector3.ClampMagnitude(movementVector, Mathf.Max(0f, movementVector.magnitude - decelerationSpeed * Time.deltaTime));

            // apply drift
            currentPos.x = currentPos.x + movementVector.x;
            currentPos.z = currentPos.z + movementVector.z;

            // clamp positions within bounds
            currentPos.x = Mathf.Clamp(currentPos.x, bounds.xMin, bounds.xMax);
            currentPos.z = Mathf.Clamp(currentPos.z, bounds.yMin, bounds.yMax);

            moving = movementVector.magnitude > 0.05f;

            return currentPos;
        }

        public bool Moving
        {
            get { return moving; }
        }
    }
}
