// Stand-in for the PathologicalGames spawn pool: a SpawnPool registers under its poolName when it
// wakes; its copies of a prefab are made inactive ahead of time and handed out again by Spawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool> ();
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		internal List<Transform> copies = new List<Transform> ();

		public PrefabPool (Transform prefab)
		{
			this.prefab = prefab;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		List<PrefabPool> prefabPools = new List<PrefabPool> ();

		void Awake ()
		{
			PoolManager.Pools[poolName] = this;
		}

		public void CreatePrefabPool (PrefabPool prefabPool)
		{
			prefabPools.Add (prefabPool);
			for (int i = 0; i < prefabPool.preloadAmount; i++)
				MakeCopy (prefabPool).gameObject.SetActive (false);
		}

		/// <summary>
		/// Takes an inactive copy, or makes a new one; a prefab without a pool gets one.
		/// </summary>
		public Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation)
		{
			PrefabPool prefabPool = prefabPools.FirstOrDefault (p => p.prefab == prefab);
			if (prefabPool == null) {
				prefabPool = new PrefabPool (prefab) { preloadAmount = 0 };
				CreatePrefabPool (prefabPool);
			}
			Transform copy = prefabPool.copies.FirstOrDefault (c => !c.gameObject.activeSelf) ?? MakeCopy (prefabPool);
			copy.position = position;
			copy.gameObject.SetActive (true);
			return copy;
		}

		Transform MakeCopy (PrefabPool prefabPool)
		{
			Transform copy = (Transform)Object.Instantiate (prefabPool.prefab);
			copy.name = prefabPool.prefab.name + (prefabPool.copies.Count + 1);
			copy.parent = transform;
			prefabPool.copies.Add (copy);
			return copy;
		}
	}
}
