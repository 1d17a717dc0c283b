using System;

/// <summary>
/// Bits 24-26 only. For example, FlipY | Rot90 = 0x06000000.
/// </summary>
[Flags]
public enum tk2dTileFlags : int
{
	None = 0,
	// Bit order rotation, flipy, flipx
	FlipX = (1 << 24),
	FlipY = (1 << 25),
	Rot90 = (1 << 26),
}
