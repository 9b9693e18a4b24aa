/*
 * These tests check the utilities the game relies on: the server clock, the background thread
 * pool, circle-square overlap and the seeded random generator. The constructor resets the game
 * before each test.
 */
using System.Linq;
using UnityEngine;
using Utils;
using Utils.Random;
using Xunit;
using static Security.Tests.Game;

namespace Security.Tests
{
    /// <summary>
    /// The server clock, background tasks, the overlap geometry and the battle's own random
    /// generator.
    /// </summary>
    public class UtilitiesTests
    {
        public UtilitiesTests()
        {
            Reset();
        }

        [Fact]
        public void ServerTimeRunsWithRealTimeWhateverTheTimeScale()
        {
            // The timer starts at 1000000 ms.
            var timer = new NetApi.Timer(1000000);
            // The half time scale is undone in finally, so the tests that follow run at normal
            // speed even if the frame throws.
            Time.timeScale = 0.5f;
            try
            {
                Engine.RunFrame(1f);
            }
            finally
            {
                Time.timeScale = 1f;
            }
            // One real second adds about 1000 ms whatever the scale, and the range allows 1 ms
            // either way.
            Assert.InRange(timer.ServerTime, 1000999, 1001001);
        }

        [Fact]
        public void ATaskRunsInTheBackgroundAndItsCallbackOnceOnTheMainThread()
        {
            var pool = new Utils.Threading.ThreadPool();
            bool done = false;
            int callbacks = 0;
            pool.AddTask(() => done = true, () => callbacks++);
            // More frames are run after the first callback, to show it is not repeated.
            Assert.True(RunUntil(() => callbacks > 0));
            for (int i = 0; i < 5; i++)
                Engine.RunFrame(0.05f);
            Assert.True(done);
            Assert.Equal(1, callbacks);
        }

        [Fact]
        public void ACircleOverlapsASquareWithinItsWholeRadiusAndNoFarther()
        {
            Assert.True(GeometryUtils.CheckCircleSquareOverlapping(Vector3.zero, 2f, new Vector3(2.5f, 0f, 0f), 2f));
            Assert.False(GeometryUtils.CheckCircleSquareOverlapping(Vector3.zero, 2f, new Vector3(1.4f, 0f, 1.4f), 0.5f));
        }

        [Fact]
        public void PointsOnTheUnitSphereLieOnEverySide()
        {
            // A fixed seed makes the 50 points the same on every run.
            var random = new CustomRandomGenerator(7);
            var points = Enumerable.Range(0, 50).Select(i => random.onUnitSphere).ToList();
            // Each point has length 1 within a small tolerance, and points fall on the negative
            // side of every axis.
            Assert.All(points, p => Assert.InRange(p.magnitude, 0.999f, 1.001f));
            Assert.Contains(points, p => p.x < 0f);
            Assert.Contains(points, p => p.y < 0f);
            Assert.Contains(points, p => p.z < 0f);
        }
    }
}
