/*
 * Keeps a single distance value in PlayerPrefs, reading 0 when nothing is stored.
 */
using UnityEngine;

public class GameStatistics : MonoBehaviour 
{
  public static float Distance
  {
    get
    {
      return PlayerPrefs.GetFloat("Distance", 0);
    }
    set
    {
      PlayerPrefs.SetFloat("Distance", value);
    }
  }
}
