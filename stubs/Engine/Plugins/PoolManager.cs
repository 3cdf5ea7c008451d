// Stand-in for PathologicalGames PoolManager: pools by name; Spawn reuses a despawned instance of the prefab or
// instantiates one (under the pool's object), activates it and sends OnSpawned; Despawn sends OnDespawned,
// deactivates the instance and keeps it for reuse. A pool is a SpawnPool component; it registers under its
// poolName, or its object's name without "Pool" ("CharacterPool" → "Character").
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict : Dictionary<string, SpawnPool> { }

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		bool m_DontDestroyOnLoad;
		readonly Dictionary<Transform, Transform> m_PrefabOf = new Dictionary<Transform, Transform>();
		readonly HashSet<Transform> m_Spawned = new HashSet<Transform>();

		void Awake()
		{
			if (poolName == "") poolName = name.Replace("Pool", "").Replace("(Clone)", "");
			PoolManager.Pools[poolName] = this;
		}

		/// <summary>True keeps the pool and its instances over scene loads (DontDestroyOnLoad).</summary>
		public bool dontDestroyOnLoad
		{
			get => m_DontDestroyOnLoad;
			set { m_DontDestroyOnLoad = value; if (value) DontDestroyOnLoad(gameObject); }
		}

		void OnDestroy()
		{
			if (PoolManager.Pools.TryGetValue(poolName, out var p) && ReferenceEquals(p, this)) PoolManager.Pools.Remove(poolName);
		}

		public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity);

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			foreach (var kv in m_PrefabOf)
				if (kv.Value == prefab && kv.Key != null && !m_Spawned.Contains(kv.Key)) { inst = kv.Key; break; }
			if (inst == null)
			{
				inst = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform;
				inst.parent = transform;
				m_PrefabOf[inst] = prefab;
			}
			else { inst.position = pos; inst.rotation = rot; }
			m_Spawned.Add(inst);
			inst.gameObject.SetActive(true);
			Broadcast(inst, "OnSpawned");
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (!m_Spawned.Remove(instance)) return;
			Broadcast(instance, "OnDespawned");
			instance.gameObject.SetActive(false);
			instance.parent = transform;
		}

		/// <summary>Despawns after that many seconds of game time, unless it was despawned meanwhile.</summary>
		public void Despawn(Transform instance, float seconds)
		{
			if (seconds <= 0f) Despawn(instance);
			else StartCoroutine(DespawnLater(instance, seconds));
		}

		IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (instance != null && instance.gameObject.activeSelf) Despawn(instance);
		}

		static void Broadcast(Transform root, string message)
		{
			foreach (var t in root.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
