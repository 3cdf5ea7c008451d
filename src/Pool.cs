/*
 * Wraps the named PoolManager pools, keyed by the PoolType member name, and also offers plain
 * Instantiate and Destroy overloads that bypass pooling. Before any despawn or destroy,
 * DetachOtherPoolItem unparents nested PoolItem objects and despawns the spawned ones. This keeps
 * those children from going down with their parent.
 */
using UnityEngine;

public class Pool
{
	public enum PoolType
	{
		Character,
		Weapon,
		Effect,
	}

	public static GameObject Instantiate(PoolType type, GameObject original, Vector3 position, Quaternion rotation)
	{
		// type.ToString() yields the enum member name, such as "Effect", which is used as the pool
		// key.
		Transform trans = PathologicalGames.PoolManager.Pools[type.ToString()].Spawn(original.transform, position, rotation);
		return trans.gameObject;
	}

	public static GameObject Instantiate(PoolType type, GameObject original)
	{
		Transform trans = PathologicalGames.PoolManager.Pools[type.ToString()].Spawn(original.transform);
		return trans.gameObject;
	}

	public static void Destroy(PoolType type, GameObject obj, float t = 0f)
	{
		// A null object is ignored rather than passed to the pool.
		if(obj != null)
		{
			DetachOtherPoolItem(obj);
			PathologicalGames.PoolManager.Pools[type.ToString()].Despawn(obj.transform, t);
		}
	}



	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		return GameObject.Instantiate(original, position, rotation) as GameObject;
	}

	public static GameObject Instantiate(GameObject original)
	{
		return GameObject.Instantiate(original) as GameObject;
	}

	public static void DetachOtherPoolItem(GameObject obj)
	{
		// Passing true includes inactive children, and the result can include obj itself, which
		// the check below skips.
		PoolItem[] items = obj.GetComponentsInChildren<PoolItem>(true);
		for(int i = items.Length - 1 ; i >= 0 ; --i)
		{
			PoolItem item = items[i];
			if(item.gameObject != obj)
			{
				item.transform.parent = null;
				// Only items flagged by PoolItem.OnSpawned are despawned; the rest are just
				// unparented.
				if(item.Spawned)
				{
					// Nested items always go back to the Effect pool, whichever pool the parent
					// belongs to.
					PathologicalGames.PoolManager.Pools[PoolType.Effect.ToString()].Despawn(item.transform);
					// 완전히 제거되지 않고 List에 들어간다.
				}
			}
		}
	}

	public static void Destroy(GameObject obj, float t = 0f)
	{
		Pool.DetachOtherPoolItem(obj);
		GameObject.Destroy(obj, t);
	}
}
