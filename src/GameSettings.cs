/*
 * Singleton that keeps a device identifier, taking the platform's unique identifier when none is
 * set in the inspector, and fixes the target frame rate at 60.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour 
{
  /// <summary>
  /// Device Unique Identifier
  /// </summary>
  public string dui;
  
  /// <summary>
  /// Player Prefs keys
  /// </summary>
  public const string PP_NICK_KEY = "playerNick";
  public const string PP_UnregisteredUser = "unregisteredUser";
  
  private static GameSettings instance;
  /// <summary>
  /// Finds the instance on first use; if it is read before Awake, dui holds only the inspector
  /// value.
  /// </summary>
  public static string DUI {get{ return Instance.dui;}}
  
  /// <summary>
  /// Singleton access to the GameSettings
  /// </summary>
  /// <value>The instance.</value>
  private static GameSettings Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<GameSettings>();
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
    
    if(string.IsNullOrEmpty(dui))
    {
      dui = SystemInfo.deviceUniqueIdentifier;
    }
    
    Application.targetFrameRate = 60;
  }
  
  public const string FLURRY_APP_KEY = "YOUR_FLURRY_APP_KEY";
}
