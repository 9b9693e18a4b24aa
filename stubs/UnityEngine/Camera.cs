// Stand-in for the Unity engine's Camera: a perspective camera at its transform's position, looking
// along its forward, over a screen of Screen.width x Screen.height pixels (origin bottom left).
// Nothing is drawn; the camera only maps between world and screen, so a tap reaches the game's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        /// <summary>
        /// The vertical field of view in degrees.
        /// </summary>
        public float fieldOfView = 60f;

        public Camera() { all.Add(this); }

        /// <summary>
        /// The enabled camera tagged "MainCamera", or else the first enabled camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                Camera first = null;
                foreach (Camera c in all)
                {
                    if (!c.isActiveAndEnabled)
                        continue;
                    if (c.tag == "MainCamera")
                        return c;
                    if (first == null)
                        first = c;
                }
                return first;
            }
        }

        /// <summary>
        /// Pixels per unit of the tangent of the view angle.
        /// </summary>
        float Focal { get { return Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>
        /// x and y in pixels; z is the distance in front of the camera along its forward.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal / p.z;
            return new Vector3(Screen.width * 0.5f + p.x * f, Screen.height * 0.5f + p.y * f, p.z);
        }

        /// <summary>
        /// The ray from the camera's position through the screen point (its z is ignored), so the
        /// ray through WorldToScreenPoint(p) passes through p.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float f = Focal;
            Vector3 direction = new Vector3((position.x - Screen.width * 0.5f) / f, (position.y - Screen.height * 0.5f) / f, 1f);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }
}
