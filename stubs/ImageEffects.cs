// Stand-in for Unity's ImageEffects helper of the standard assets, written from its callers
// (TwirlEffect, VortexEffect): sets the distortion on the material and blits through it.
using UnityEngine;

public static class ImageEffects
{
	public static void RenderDistortion (Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat ("_Angle", angle * Mathf.Deg2Rad);
		material.SetVector ("_Center", center);
		material.SetVector ("_Radius", radius);
		Graphics.Blit (source, destination, material);
	}
}
