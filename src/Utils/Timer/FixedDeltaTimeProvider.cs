/*
 * A deterministic clock: time starts at 0 and advances by the fixed delta only on each Tick, so a
 * delta of 0.02 gives 0.1 after five ticks.
 */
namespace Utils.Timer
{
    public class FixedDeltaTimeProvider : ITimeProvider
    {
        public FFP time { get; private set; }

        public FFP deltaTime { get; private set; }

        public FixedDeltaTimeProvider(FFP delta) 
        {
            time = 0.0f;
            deltaTime = delta;
        }
        
        public void Tick()
        {
            time += deltaTime;
        }
    }
}
