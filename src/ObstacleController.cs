using UnityEngine;
using System.Collections.Generic;

public class ObstacleController : Obstacle
{
  public GameObject[] obstacles;

  public int deletionCount;

  /// <summary>
  /// Keeps between 6 and Length-2 children active, chosen at random; for 10 children, 2 to 4 are
  /// removed from the list and the rest are hidden. Needs at least 8 children.
  /// </summary>
  public override void OnSpawn()
  {
    List<GameObject> fList = new List<GameObject>(this.obstacles);

    int nDelete = obstacles.Length - Random.Range(6, obstacles.Length-1);

    deletionCount = nDelete;

    while(nDelete-- > 0)
    {
      fList.RemoveAt(Random.Range(0, fList.Count));
    }

    foreach(var go in fList)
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
