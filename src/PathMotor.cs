/*
 * Moves its object along the road spline by an accumulated offset, m_position, and sets its
 * position and facing from the spline tangent each step. Speed ramps up during play and bleeds off
 * after death.
 */
using UnityEngine;

public class PathMotor : MonoBehaviour 
{
  /// <summary>
  /// Path offset is in units of RoadBuilder.FEET_CONSTANT (20) per metre, so 20000 is 1000 m.
  /// </summary>
  public float DistanceInMetres
  {
    get
    {
      return m_position/RoadBuilder.FEET_CONSTANT;
    }
  }

  public float acceleration = 10f;

  private const float maxHyperSpeed = 1500;

  public float maxSpeed;
  public float cSpeed = 0;

  public Vector3 m_up = Vector3.up;
  public float m_position;

  private UniSplineComponent  uniSplineComp;
  private BaseSpline.SplineIterator iterator;

  public void Initialise()
  {
    uniSplineComp = RoadBuilder.Instance.uniSplineComp;
    iterator = uniSplineComp.Spline.GetIterator();
    cSpeed = 0;

    enabled = false;
  }

  public float maxSpeedReached;

  public void UpdateAcceleratedMovement()
  {
    // Speed is capped at 1500. Above maxSpeed it still grows, but at a fifteenth of the rate while
    // the offset is below 20000.
    cSpeed = Mathf.Min (cSpeed, maxHyperSpeed);
    if(cSpeed <= maxSpeed)
    {
      cSpeed += acceleration * Time.deltaTime;
    }
    else
    {
      cSpeed += (acceleration/(m_position < 20000 ? 15 : 1)) * Time.deltaTime;
    }

    if(cSpeed >= maxSpeedReached)
    {
      maxSpeedReached = cSpeed;
    }

    m_position += cSpeed * Time.deltaTime;
    
    iterator.SetOffset(m_position);

    transform.position = iterator.GetPosition();
    
    transform.rotation = Quaternion.LookRotation(iterator.GetTangent(), transform.up); 
  }

  public void Decelerate()
  {
    cSpeed = cSpeed * 0.5f;
  }

  public void DecelerateUpdate()
  {
    // After death, speed falls by 200 units per second and stops at zero, so a motor at 600 halts
    // in 3 seconds.
    cSpeed -= 200 * Time.deltaTime;
    cSpeed = Mathf.Max(cSpeed, 0);

    m_position += cSpeed * Time.deltaTime;
    
    iterator.SetOffset(m_position);
    
    transform.position = iterator.GetPosition();
    
    transform.rotation = Quaternion.LookRotation(iterator.GetTangent(), transform.up); 
  }
}
