using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// State machine whose current state updates every frame through a FastFSMRunner added to the owner GameObject.
/// </summary>
public class FastFSM
{
  private List<FastFSMState> states = new List<FastFSMState>();
  private FastFSMState currentState;

  public FastFSM(GameObject owner)
  {
    owner.AddComponent<FastFSMRunner>().fsm = this;
  }

  public void AddState(FastFSMState state)
  {
    states.Add(state);
  }

  /// <summary>
  /// Enters the first state added.
  /// </summary>
  public void StartFSM()
  {
    ChangeState(states[0].name);
  }

  /// <summary>
  /// Exits the current state and enters the named one; an enter callback may change state again.
  /// </summary>
  public void ChangeState(string stateName)
  {
    FastFSMState nextState = states.Find(state => state.name == stateName);
    if (currentState != null)
    {
      currentState.onExit();
    }
    currentState = nextState;
    currentState.onEnter();
  }

  public void Update()
  {
    if (currentState != null)
    {
      currentState.onUpdate();
    }
  }
}
