/*
 * Current time and frame step supplied as fixed-point values.
 */
namespace Utils.Timer
{
	public interface ITimeProvider
	{
		FFP time { get; }
		FFP deltaTime { get; }
	}
}
