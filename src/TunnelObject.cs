using UnityEngine;

/// <summary>
/// Pooled object placed along the tube; its pivot turns it around the tube's axis.
/// </summary>
public class TunnelObject : PoolObject
{
  public Transform pivot;

  public void SetAngle(Quaternion angle)
  {
    pivot.localRotation = angle;
  }

  public override void OnSpawn()
  {

  }

  public override void OnDespawn()
  {

  }
}
