/*
 * Tracks through the pool's OnSpawned and OnDespawned messages whether its object is currently
 * spawned. A positive m_fDestroyTime schedules an Effect-pool despawn that many seconds after
 * spawning, and despawning stops any legacy Animation.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour {

	public float m_fDestroyTime = 0;
	
	public bool Spawned
	{
		get; set;
	}

	void OnSpawned()
	{
		Spawned = true;
		if(m_fDestroyTime > 0)
			EffectPool.Destroy(gameObject, m_fDestroyTime);
	}

	protected virtual void OnDespawned()
	{
		Spawned = false;
		if(animation != null)
		{
			animation.Stop();
		}
	}
}
