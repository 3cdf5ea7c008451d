/*
 * Keeps a static queue of inactive characters spawned from the Character pool and hands them out,
 * spawning up to four more whenever the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterPool {
	static Queue<GameObject> m_pool = new Queue<GameObject>();
	static int m_poolCount = 4;
	static GameObject m_template;

	public static void Refill(int count)
	{
		int cur = m_pool.Count;

		// Tops the queue up to count; if it already holds that many, nothing is spawned.
		for(int i = cur ; i < count ; ++i)
		{
			GameObject obj = Pool.Instantiate(Pool.PoolType.Character, m_template);
			obj.SetActive(false);
			m_pool.Enqueue(obj);
		}
	}

	public static GameObject Instantiate(GameObject original)
	{
		// The template is stored before any refill, so new spawns use the latest original, while
		// objects already queued keep whatever template they were spawned from.
		m_template = original;

		if(m_pool.Count == 0)
			Refill(m_poolCount);

		GameObject res = m_pool.Dequeue();
		res.SetActive(true);
		return res;
	}

	public static void Destroy(GameObject obj, float t = 0f)
	{
		Pool.Destroy(Pool.PoolType.Character, obj, t);
	}
}
