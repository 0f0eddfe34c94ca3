/// <summary>
/// A named state of a FastFSM with what it does on enter, on exit and every frame while current.
/// </summary>
public class FastFSMState
{
  public string name;
  public System.Action onEnter;
  public System.Action onExit;
  public System.Action onUpdate;

  public FastFSMState(string name, System.Action onEnter, System.Action onExit, System.Action onUpdate)
  {
    this.name = name;
    this.onEnter = onEnter;
    this.onExit = onExit;
    this.onUpdate = onUpdate;
  }
}
