/*
 * Scatters obstacle prefabs along the built spline after a clear starting stretch. Each step picks
 * at random among the prefabs whose activatingDistance has been reached. That prefab's
 * MultiPlacement places it and returns the offset to continue from. This repeats until the offset
 * passes the spline length.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleBuilder : MonoBehaviour 
{
  public float minObstacleDistance = 400;
  public float maxObstacleDistance = 700;
  
  public float startingSpace = 3000;
  
  public List<Obstacle> obstacles;

  private static ObstacleBuilder instance;
  
  public static ObstacleBuilder Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<ObstacleBuilder>();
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
  }

  public void CreateObstacles()
  {
    obstacles.Sort((Obstacle x, Obstacle y) => y.activatingDistance.CompareTo(x.activatingDistance));

    var spline = RoadBuilder.Instance.uniSplineComp.Spline;

    float obstacleDistance = startingSpace;

    Debug.Log("Spline Length " + spline.Length + "  nodes  " + RoadBuilder.Instance.tubeNodeInfos.Count);
    
    // With the defaults, the first obstacle lands between offsets 3400 and 3700.
    obstacleDistance += Random.Range(minObstacleDistance, maxObstacleDistance);

    while(obstacleDistance <= spline.Length)
    {
      if(obstacleDistance >= spline.Length)
      {
        return;
      }
      
      List<Obstacle> compatibleObstacles = new List<Obstacle>();
      
      foreach(var obstacle in obstacles)
      {
        if(obstacle.activatingDistance <= obstacleDistance)
        {
          compatibleObstacles.Add(obstacle);
        }
      }

      // At least one prefab must have an activatingDistance at or below the current offset, or
      // this list is empty.
      Obstacle randomObstaclePrefab = compatibleObstacles[Random.Range(0, compatibleObstacles.Count)];
      
      MultiPlacement multiPlacement = randomObstaclePrefab.GetComponent<MultiPlacement>();

      obstacleDistance = multiPlacement.GetPlacement(obstacleDistance).SetPlacement(RoadBuilder.Instance.tubeNodeInfos, spline, obstacleDistance, randomObstaclePrefab.name);
    }
  }
}
