using UnityEngine;

/// <summary>
/// Added by FastFSM to its owner so the current state's update runs every frame.
/// </summary>
public class FastFSMRunner : MonoBehaviour
{
  [HideInInspector]
  public FastFSM fsm;

  private void Update()
  {
    fsm.Update();
  }
}
