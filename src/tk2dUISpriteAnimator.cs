/*
 * Advances UI sprite animation by tk2dUITime.deltaTime, which ignores Time.timeScale, so animation
 * keeps running when paused.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	public override void LateUpdate()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
