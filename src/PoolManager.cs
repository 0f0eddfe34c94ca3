using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Pools are keyed by prefab name; each pool keeps every instance it ever created, and an inactive
/// instance counts as free.
/// </summary>
public class PoolManager : MonoBehaviour
{
	#region Fields
	
	/// <summary>
	/// Keys come from the prefab's name, so two prefabs sharing a name share one pool.
	/// </summary>
	private Dictionary<string, List<PoolObject>> poolObjectDictionary = new Dictionary<string, List<PoolObject>>();
	// There is no need to allocate memory for each spawn command
	private List<PoolObject> tempPoolList;

	static PoolManager instance;

	#endregion Fields	


	#region Instance
	public static PoolManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType(typeof(PoolManager)) as PoolManager;
			}
			return instance;
		}
	}

	void Awake()
	{
		// Only this component is destroyed, not its GameObject, so the duplicate's object stays in
		// the scene.
		if (instance != null && instance != this) 
		{
			Destroy(this);
		}
		else
		{
			instance = this;
		}
	}
	#endregion

	/// <summary>
	/// Creates a pool with the given name and count value. If the pool name already exist, adds more PoolObjects to the pool.
	/// </summary>
	/// <param name='obj'>
	/// PoolObject prefab.
	/// </param>
	/// <param name='count'>
	/// Count to instantiate in the pool.
	/// </param>
	public void CreatePool(PoolObject obj, int count)
	{
		if (!poolObjectDictionary.ContainsKey(obj.name))
		{
			poolObjectDictionary.Add(obj.name, new List<PoolObject>());
		}
		// Calling again with an existing name appends count more instances; count zero or less
		// only ensures the list exists.
		tempPoolList = poolObjectDictionary[obj.name];
		for(var i = 0 ; i < count ; ++i)
		{
			var poolObject = Instantiate(obj) as PoolObject;
			// Kept under the manager, so the pooled objects go with it when the game is unloaded.
			poolObject.transform.parent = transform;
			poolObject.gameObject.SetActive(false);
			tempPoolList.Add(poolObject);
		}
	}

	/// <summary>
	/// Spawn the specified prefabId at position and rotation.
	/// </summary>
	/// <param name='prefabId'>
	/// Object's prefab name.
	/// </param>
	/// <param name='position'>
	/// Position of the object to be spawned.
	/// </param>
	/// <param name='rotation'>
	/// Quaternion rotation of the object to be spawned.
	/// </param>
	public T Spawn<T>(string prefabId, Vector3 position, Quaternion rotation) where T : PoolObject
	{
		// An unknown prefabId throws KeyNotFoundException, so CreatePool must run first.
		tempPoolList = poolObjectDictionary[prefabId];
		for (int i = 0 ; i < tempPoolList.Count ; ++i)
		{
			PoolObject poolObject = tempPoolList[i];
			// A pooled object under an inactive parent also reads as inactive here and can be
			// handed out again.
			if (!poolObject.gameObject.activeInHierarchy)
			{
				poolObject.transform.position = position;
				poolObject.transform.rotation = rotation;
				poolObject.gameObject.SetActive(true);
				// OnSpawn runs after activation, so it sees the new position and an active object.
				poolObject.OnSpawn();
				return poolObject as T;
			}
		}
		
		// return default value
		return null;
	}

	/// <summary>
	/// Despawn the specified PoolObject.
	/// </summary>
	/// <param name='pObject'>
	/// PoolObject to be disabled.
	/// </param>
	public void Despawn(PoolObject pObject)
	{
		// Skipping inactive objects keeps OnDespawn from firing twice for one object.
		if (pObject.gameObject.activeInHierarchy)
		{
			pObject.OnDespawn();
			pObject.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Despawns all current spawned objects.
	/// </summary>
	public void DespawnAll()
	{
		foreach (var entry in poolObjectDictionary)
		{
			foreach(var poolObject in entry.Value)
			{
				Despawn(poolObject);
			}
		}
	}
}
