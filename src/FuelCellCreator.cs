/*
 * Runs ahead of the player along the road spline and drops pooled fuel cells at regular spacing.
 * Each LateUpdate moves this object to a point PLAYER_CUTOFF_DISTANCE past the player and spawns a
 * cell there once per separation units. It also records that cell with the road node at that
 * offset. A sphere cast straight ahead checks for obstacles, and when it hits, innerPivot is
 * turned to a ring angle that is clear together with its neighbours, so later cells are placed at
 * that angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuelCellCreator : MonoBehaviour 
{
  private const float PLAYER_CUTOFF_DISTANCE = 1200;
  public Transform innerPivot;
  public Transform generationPivot;

  public int detectionPoints = 12;
  public float detectPtDistFromCenter = 100;
  public float rayDistance = 100;

  /// <summary>
  /// Path offset the spawn point must pass before the next cell spawns; it starts at 0, so the
  /// first frame spawns at once.
  /// </summary>
  private float gDistance;

  public FuelCell tObjectPrefab;

  public float rayradius = 10;
  public float separation = 100;

  private static FuelCellCreator instance;

  private int cellCounter;

  public static FuelCellCreator Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<FuelCellCreator>();
      }
      return instance;
    }
  }

  public bool isCentered = true;

  int cellCountForCenterShift = 30;
  
  #region Awake method
  private void Awake() 
  {
    if (instance != null && instance != this)
    {
      Destroy (this);
      return;
    }
    instance = this;
  }
  #endregion

  public struct DetectionResult
  {
    public bool collided;
    public float angle;

    public DetectionResult(bool collided, float angle)
    {
      this.collided = collided;
      this.angle = angle;
    }
  }

  void LateUpdate()
  {
    if(RoadBuilder.Instance == null)
    {
      return;
    }

    if(RoadBuilder.Instance.uniSplineComp.Spline == null)
    {
      return;
    }

    UniSplineComponent uniSplineComp = RoadBuilder.Instance.uniSplineComp;
    
    var iterator = uniSplineComp.Spline.GetIterator();

    float positionInPath = PlayerController.Instance.pathMotor.m_position + PLAYER_CUTOFF_DISTANCE;

    iterator.SetOffset(positionInPath);
    
    transform.position = iterator.GetPosition();
    
    transform.rotation = Quaternion.LookRotation(iterator.GetTangent(), transform.up);

    // With separation 100 and the player at offset 0, the first cell spawns at 1200, and the next
    // once positionInPath passes 1300.
    if(positionInPath > gDistance)
    {
      gDistance = positionInPath + separation;
      
      Vector3 pos = transform.position;
      
      Quaternion q = Quaternion.LookRotation(iterator.GetTangent(), transform.up);

      var tObject = PoolManager.Instance.Spawn<FuelCell>(tObjectPrefab.name, pos, q);
      tObject.SetAngle(innerPivot.localRotation);
      tObject.IsCentered = isCentered;
      
      var spawnInfo = new ObjectSpawnInfo();
      
      spawnInfo.name = tObjectPrefab.name;
      
      spawnInfo.instance = tObject;
      
      // RoadBuilder.AppendPath spaces nodes 50 units apart, so offset 1325 maps to node 26, and
      // the cell goes into that node's section object list.
      int index = Mathf.FloorToInt(positionInPath/50);
      
      RoadBuilder.Instance.tubeNodeInfos[index].envSpawnInfo.objectCollection.Add(spawnInfo);
    }

    if(Physics.SphereCast(new Ray(generationPivot.position, generationPivot.forward), rayradius, rayDistance))
    {
      innerPivot.localRotation = Quaternion.Euler(0,0, GetObstacleFreeZAngle());
    }
  }

  /// <summary>
  /// Casts detectionPoints parallel sphere rays from a circle of radius detectPtDistFromCenter and
  /// returns the stored angle of the first result that is clear along with both neighbours, or 0 if
  /// there is none.
  /// </summary>
  float GetObstacleFreeZAngle()
  {
    List<DetectionResult> results = new List<DetectionResult>();
    float angle = 0;

    float angleIncrement = 360f/detectionPoints;

    for(int index = 0; index < detectionPoints; index++)
    {
      var startPt = transform.position + transform.TransformDirection(Quaternion.Euler(0, 0, angle) * (Vector3.up * detectPtDistFromCenter));
      
      // The angle advances before it is stored, so each result carries the next point's angle:
      // with 12 points, the cast at 0 degrees is recorded as 30.
      angle += angleIncrement;

      Ray ray = new Ray(startPt, transform.forward);

      bool didCollide = Physics.SphereCast(ray, rayradius, rayDistance);

      results.Add(new DetectionResult(didCollide, angle));
    }

    // Padding with the last result in front and the first behind wraps the neighbour test, so the
    // end points are checked against both neighbours too.
    var lastResult = results[results.Count-1];

    results.Add(results[0]);
    
    results.Insert(0, lastResult);
    for(int index=1; index<results.Count - 1; index++)
    {
      if(!results[index].collided && !results[index-1].collided && !results[index+1].collided)
      {
        return results[index].angle;
      }
    }

    return 0;
  }

  /// <summary>
  /// Shows the same ring of casts in the editor, red where a cast hits and translucent green where
  /// it is clear.
  /// </summary>
  void OnDrawGizmos()
  {
    float angle = 0;
    
    float angleIncrement = 360f/detectionPoints;
    
    for(int index=0; index < detectionPoints; index++)
    {
      var startPt = transform.position + transform.TransformDirection(Quaternion.Euler(0, 0, angle) * (Vector3.up * detectPtDistFromCenter));

      angle += angleIncrement;

      var endPt = startPt + transform.forward * rayDistance;

      bool didCollide = Physics.SphereCast(new Ray(startPt, transform.forward), rayradius, rayDistance);

      Gizmos.color = didCollide ? Color.red : new Color(0, 1, 0, 0.4f);
      Gizmos.DrawSphere(startPt, rayradius);
      Gizmos.DrawLine(startPt, endPt);
    }
  }
}
