using UnityEngine;

public static class tk2dUITime
{
	static double lastRealTime;

	static float _deltaTime = 1.0f / 60.0f;

	/// <summary>
	/// <para>Time since the last frame.</para>
	/// While Time.timeScale is (close to) 0, this is the real time that passed since the last frame, limited to at most 1/15th second.
	/// Otherwise it is Time.deltaTime with the time scale removed.
	/// If you're not sure if you need this, you should use Time.deltaTime instead.
	/// </summary>
	/// <value>
	/// The delta time.
	/// </value>
	public static float deltaTime { get { return _deltaTime; } }

	public static void Init()
	{
		lastRealTime = Time.realtimeSinceStartup;
		// The first frame uses Time.maximumDeltaTime, not zero.
		_deltaTime = Time.maximumDeltaTime;
	}

	public static void Update()
	{
		// Track time elapsed with Time.timeScale = 0
		double r = Time.realtimeSinceStartup;
		// While paused, real elapsed time is used but capped at 1/15 s, so resuming after a long
		// pause advances by 0.0667 s.
		if (Time.timeScale < 0.001f)
			_deltaTime = Mathf.Min(1.0f / 15.0f, (float)(r - lastRealTime));
		else
			_deltaTime = Time.deltaTime / Time.timeScale;
		// Runs in both branches, so a pause always measures from the previous frame.
		lastRealTime = r;
	}
}
