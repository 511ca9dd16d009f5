/*
 * Remaps the camera image's colors through a ramp texture, setting the ramp on the material every
 * frame before blitting source to destination.
 */
using UnityEngine;

[AddComponentMenu ("Image Effects/Color Adjustments/Color Correction (Ramp)")]
[ExecuteInEditMode]
public class ColorCorrectionEffect : ImageEffectBase {

	public Texture textureRamp;

	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {

		material.SetTexture("_RampTex", textureRamp);

		Graphics.Blit (source, destination, material);
	}

}
