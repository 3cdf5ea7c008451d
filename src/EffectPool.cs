/*
 * Forwards spawn and despawn calls to Pool with the Effect pool type fixed, so callers never pass
 * a type; the delay t is passed through unchanged.
 */
using UnityEngine;
public class EffectPool
{
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		return Pool.Instantiate(Pool.PoolType.Effect, original, position, rotation);
	}
	
	public static GameObject Instantiate(GameObject original)
	{
		return Pool.Instantiate(Pool.PoolType.Effect, original);
	}
	
	public static void Destroy(GameObject obj, float t = 0f)
	{
		Pool.Destroy(Pool.PoolType.Effect, obj, t);
	}
}
