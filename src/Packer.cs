/*
 * Packs several 0..1 values into one integer, returned as a float so a shader can receive it in
 * one channel.
 */
using UnityEngine;

/// <summary>
/// Packer
/// </summary>
public static class Packer
{
	/// <summary>
	/// Six bits per component, with x=1 giving 63; the total of 24 bits stays exactly representable
	/// in a float.
	/// </summary>
	public static float ToFloat(float x, float y, float z, float w)
	{
		return (Mathf.FloorToInt(w * 63) << 18)
		       + (Mathf.FloorToInt(z * 63) << 12)
		       + (Mathf.FloorToInt(y * 63) << 6)
		       + Mathf.FloorToInt(x * 63);
	}

	public static float ToFloat(Vector4 factor)
	{
		return Packer.ToFloat(
			Mathf.Clamp01(factor.x),
			Mathf.Clamp01(factor.y),
			Mathf.Clamp01(factor.z),
			Mathf.Clamp01(factor.w)
		);
	}


	/// <summary>
	/// Eight bits per component, 24 bits in all.
	/// </summary>
	public static float ToFloat(float x, float y, float z)
	{
		return (Mathf.FloorToInt(z * 255) << 16)
		       + (Mathf.FloorToInt(y * 255) << 8)
		       + Mathf.FloorToInt(x * 255);
	}

	/// <summary>
	/// Twelve bits per component: x=1, y=0 gives 4095.
	/// </summary>
	public static float ToFloat(float x, float y)
	{
		return (Mathf.FloorToInt(y * 4095) << 12)
		       + Mathf.FloorToInt(x * 4095);
	}
}
