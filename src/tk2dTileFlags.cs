/// <summary>
/// Combinable tile bits at positions 24, 25 and 26, joined with bitwise OR.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = (1 << 24),
	FlipY = (1 << 25),
	Rot90 = (1 << 26)
};
