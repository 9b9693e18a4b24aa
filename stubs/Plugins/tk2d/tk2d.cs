// Stand-in for 2D Toolkit's sprite animator: nothing is drawn; the animator only keeps the clip
// time that its LateUpdate (engine time) or a subclass (UI time) advances.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public float ClipTimeSeconds { get; private set; }

    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }

    public void UpdateAnimation(float deltaTime)
    {
        ClipTimeSeconds += deltaTime;
    }
}
