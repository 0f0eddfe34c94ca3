/// <summary>
/// Names how a game ended; Destroyed is its single value.
/// </summary>
public enum GameEndType
{
  Destroyed
}
