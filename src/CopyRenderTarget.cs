/*
 * Sends each camera frame through the material into a second texture, while passing the frame on
 * to the screen unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CopyRenderTarget : MonoBehaviour
{
	public RenderTexture target;
	public Material m_Material;

	// Use this for initialization
	void Start () {
	}
	
	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		Graphics.Blit( source, target, m_Material);
		Graphics.Blit( source, destination);
	}

}
