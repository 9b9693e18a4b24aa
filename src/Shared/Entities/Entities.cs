/*
 * Plain data: a named resource amount and an integer rectangle.
 */
namespace Shared.Entities
{
	public class ResourceEntity
	{
		public string ResourceName;
		public int ResourceValue;
	}

	public class IntRectEntity
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;
	}
}
