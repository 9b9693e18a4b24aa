/*
 * Accumulates real time across start and stop pairs; reading while running adds the span still
 * open.
 */
namespace Utils
{
	/// <summary>
	/// A stopwatch on the engine's real time.
	/// </summary>
	public class UnityStopwatch
	{
		float started;
		float elapsed;
		bool running;

		public long ElapsedMilliseconds
		{
			get { return (long)((elapsed + (running ? UnityEngine.Time.realtimeSinceStartup - started : 0f)) * 1000f); }
		}

		/// <summary>
		/// Reset also stops the watch and discards any open span.
		/// </summary>
		public void Reset()
		{
			elapsed = 0f;
			running = false;
		}

		public void Start()
		{
			started = UnityEngine.Time.realtimeSinceStartup;
			running = true;
		}

		public void Stop()
		{
			if (running)
				elapsed += UnityEngine.Time.realtimeSinceStartup - started;
			running = false;
		}
	}
}
