/*
 * Estimates the current server time by adding the local milliseconds elapsed since construction to
 * the serverTime value given at start.
 */
using UnityEngine;


namespace NetApi
{
    public class Timer
    {
        long startServerTime;
	    long startLocalTime;


		public Timer(long serverTime)
		{
            startServerTime = serverTime;
            // Time.unscaledTime ignores timeScale, so pausing or slowing the game does not slow
            // this clock. For example, 12.5 s becomes 12500.
            startLocalTime = (long)(Time.unscaledTime * 1000d);
		}


	    public long ServerTime
	    {
			get
			{
				// local time diff
				long delta = (long)(Time.unscaledTime * 1000d) - startLocalTime;
                return startServerTime + delta;
			}
	    }
    }
}
