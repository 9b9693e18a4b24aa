/*
 * Bundles the random generator, time source, physics and camera state handed to combat code, set
 * once in the constructor and read-only afterwards.
 */
using Scenes.BaseGameScene;
using Utils.Physics;
using Utils.Random;
using Utils.Timer;

public class CombatContext
{
    public CombatContext(IRandomGenerator random, ITimeProvider time, IPhysics phys, BaseGameCameraControllerState cameraState)
    {
        this.time = time;
        this.random = random;
        this.cameraState = cameraState;
        this.phys = phys;
    }

    public ITimeProvider time { get; private set; }
    public IRandomGenerator random { get; private set; }
    public IPhysics phys { get; private set; }
    public BaseGameCameraControllerState cameraState { get; private set; }
}
