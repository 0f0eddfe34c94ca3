using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Streams the tunnel from the pools: each node's road section and the objects recorded on it are spawned as
/// the player comes within nodesAhead nodes, and put back once the player is nodesBehind nodes past them.
/// </summary>
public class RoadSpawnController : MonoBehaviour
{
  public int nodesAhead = 30;
  public int nodesBehind = 2;

  public int sectionPoolSize = 20;
  public int obstaclePoolSize = 15;
  public int fuelCellPoolSize = 20;

  private int nextNode;
  private List<EnvironmentSpawnInfo> spawnedSections = new List<EnvironmentSpawnInfo>();
  private List<int> spawnedSectionEnds = new List<int>();

  private static RoadSpawnController instance;

  public static RoadSpawnController Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<RoadSpawnController>();
      }
      return instance;
    }
  }

  private void Awake()
  {
    if (instance != null && instance != this)
    {
      Destroy (this);
      return;
    }
    instance = this;

    CreatePools();
  }

  /// <summary>
  /// One pool for every road section reachable from the builder's data, every obstacle prefab and the fuel
  /// cell, sized for what can be on screen at once.
  /// </summary>
  private void CreatePools()
  {
    var pooled = new HashSet<string>();
    var pending = new List<RoadSectionData>() { RoadBuilder.Instance.roadSectionData };

    for (int index = 0; index < pending.Count; index++)
    {
      foreach (var section in pending[index].roadSections)
      {
        if (pooled.Add(section.name))
        {
          PoolManager.Instance.CreatePool(section, sectionPoolSize);
        }
      }
      foreach (var probability in pending[index].probabilities)
      {
        if (!pending.Contains(probability.roadData))
        {
          pending.Add(probability.roadData);
        }
      }
    }

    foreach (var obstacle in ObstacleBuilder.Instance.obstacles)
    {
      PoolManager.Instance.CreatePool(obstacle, obstaclePoolSize);
    }

    PoolManager.Instance.CreatePool(FuelCellCreator.Instance.tObjectPrefab, fuelCellPoolSize);
  }

  public void UpdateTunnel()
  {
    var tubeNodeInfos = RoadBuilder.Instance.tubeNodeInfos;
    int playerNode = Mathf.FloorToInt(PlayerController.Instance.pathMotor.m_position / 50);
    int lastNode = Mathf.Min(playerNode + nodesAhead, tubeNodeInfos.Count - 1);

    // The nodes of a section are consecutive, so a node either starts a new section or extends the last one.
    for (; nextNode <= lastNode; nextNode++)
    {
      var envInfo = tubeNodeInfos[nextNode].envSpawnInfo;
      if (!envInfo.isRendered)
      {
        SpawnSection(envInfo);
        spawnedSections.Add(envInfo);
        spawnedSectionEnds.Add(nextNode);
      }
      spawnedSectionEnds[spawnedSectionEnds.Count - 1] = nextNode;
    }

    while (spawnedSections.Count > 0 && spawnedSectionEnds[0] < playerNode - nodesBehind)
    {
      DespawnSection(spawnedSections[0]);
      spawnedSections.RemoveAt(0);
      spawnedSectionEnds.RemoveAt(0);
    }
  }

  private void SpawnSection(EnvironmentSpawnInfo envInfo)
  {
    envInfo.instance = PoolManager.Instance.Spawn<RoadSection>(envInfo.name, envInfo.position, envInfo.rotation);
    envInfo.isRendered = true;

    foreach (var spawnInfo in envInfo.objectCollection)
    {
      if (spawnInfo.instance == null)
      {
        spawnInfo.instance = PoolManager.Instance.Spawn<TunnelObject>(spawnInfo.name, spawnInfo.position, spawnInfo.parentRotation);
        spawnInfo.instance.SetAngle(Quaternion.Euler(0, 0, spawnInfo.angle));
      }
    }
  }

  /// <summary>
  /// Puts the section back with everything recorded on it, the fuel cells included.
  /// </summary>
  private void DespawnSection(EnvironmentSpawnInfo envInfo)
  {
    PoolManager.Instance.Despawn(envInfo.instance);
    envInfo.instance = null;
    envInfo.isRendered = false;

    foreach (var spawnInfo in envInfo.objectCollection)
    {
      if (spawnInfo.instance != null)
      {
        PoolManager.Instance.Despawn(spawnInfo.instance);
        spawnInfo.instance = null;
      }
    }
  }
}
