// Stand-in for Standard Assets' ImageEffectBase (global namespace): the base of the camera image effects, whose
// material is made on first use from the effect's shader.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;
	protected Material material => m_Material ??= new Material(shader);
}
