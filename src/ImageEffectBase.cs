/*
 * Base for camera image effects: turns itself off when image effects or the shader are
 * unsupported, builds its material lazily from shader, and destroys it on disable.
 */
using UnityEngine;

// Base class for image effects
[RequireComponent (typeof (Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{

    public Shader shader;
    private Material m_Material;

    protected virtual void Start()
	{
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

		if(!shader || !shader.isSupported)
		{
			enabled = false;
		}
	}
	
	protected Material material {
		get {
			// Unity's null check is also true for a destroyed material, so the material is rebuilt
			// after the component is disabled and enabled again.
			if (m_Material == null) {
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}			
			return m_Material;
		}
	}
			
	protected virtual void OnDisable() {
		if(m_Material) {
			DestroyImmediate(m_Material);
		}		
	}	
}
