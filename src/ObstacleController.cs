using UnityEngine;
using System.Collections.Generic;

public class ObstacleController : Obstacle
{
  public GameObject[] obstacles;

  public int deletionCount;

  /// <summary>
  /// Hides between 6 and Length-2 children, chosen at random; for 10 children, 2 to 4 are removed
  /// from the list and stay active, and the rest are hidden. Needs at least 8 children.
  /// </summary>
  public override void OnSpawn()
  {
    List<GameObject> obstaclesToHide = new List<GameObject>(this.obstacles);

    int nDelete = obstacles.Length - Random.Range(6, obstacles.Length-1);

    deletionCount = nDelete;

    while(nDelete-- > 0)
    {
      obstaclesToHide.RemoveAt(Random.Range(0, obstaclesToHide.Count));
    }

    foreach(var go in obstaclesToHide)
    {
      go.SetActive(false);
    }
  }

  /// <summary>
  /// Pooled objects come back with every child active for the next spawn.
  /// </summary>
  public override void OnDespawn()
  {
    foreach(var go in obstacles)
    {
      go.SetActive(true);
    }
  }
}
