using UnityEngine;
[ExecuteInEditMode]
public class WaveScaleEffect : ImageEffectBase
{
	public float m_WaveFactor = 0f;
	// Called by camera to apply image effect
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{		
		// Only forwards the inspector value; nothing here animates it.
		material.SetFloat("_WaveFactor", m_WaveFactor);

		Graphics.Blit(source, destination, material);
	}
}
