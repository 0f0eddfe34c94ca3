using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ways an obstacle prefab can be laid on the track: a placement puts one obstacle at each of its angles,
/// spacing apart along the spline.
/// </summary>
public class MultiPlacement : MonoBehaviour
{
  [System.Serializable]
  public class Placement
  {
    public float activatingDistance;
    public float[] angles = new float[] { 0 };
    public float spacing = 100;

    /// <summary>
    /// Records each obstacle on the node at its offset / 50 and returns the next obstacle offset: a random
    /// ObstacleBuilder gap past the last one placed.
    /// </summary>
    public float SetPlacement(List<TubeNodeInfo> tubeNodeInfos, BaseSpline spline, float distance, string prefabName)
    {
      var iterator = spline.GetIterator();
      float offset = distance;

      for (int index = 0; index < angles.Length; index++)
      {
        offset = distance + index * spacing;
        iterator.SetOffset(offset);

        var spawnInfo = new ObjectSpawnInfo();
        spawnInfo.name = prefabName;
        spawnInfo.position = iterator.GetPosition();
        spawnInfo.parentRotation = Quaternion.LookRotation(iterator.GetTangent(), Vector3.up);
        spawnInfo.angle = angles[index];
        spawnInfo.distance = offset;

        int nodeIndex = Mathf.Min(Mathf.FloorToInt(offset / 50), tubeNodeInfos.Count - 1);
        tubeNodeInfos[nodeIndex].envSpawnInfo.objectCollection.Add(spawnInfo);
      }

      return offset + Random.Range(ObstacleBuilder.Instance.minObstacleDistance, ObstacleBuilder.Instance.maxObstacleDistance);
    }
  }

  public Placement[] placements;

  /// <summary>
  /// Picks at random among the placements whose activatingDistance has been reached.
  /// </summary>
  public Placement GetPlacement(float distance)
  {
    List<Placement> compatiblePlacements = new List<Placement>();

    foreach (var placement in placements)
    {
      if (placement.activatingDistance <= distance)
      {
        compatiblePlacements.Add(placement);
      }
    }

    return compatiblePlacements[Random.Range(0, compatiblePlacements.Count)];
  }
}
