/*
 * Base for pooled objects; PoolManager calls these hooks when spawning and despawning.
 */
using UnityEngine;

public abstract class PoolObject : MonoBehaviour
{
	#region Instance Methods

	public abstract void OnSpawn();
	public abstract void OnDespawn();
	#endregion

}
