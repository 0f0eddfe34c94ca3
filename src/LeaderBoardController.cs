using UnityEngine;

/// <summary>
/// Registers the saved nick with the leaderboard server once NickScreen has marked the user unregistered.
/// </summary>
public class LeaderBoardController : MonoBehaviour
{
  private static LeaderBoardController instance;

  public static LeaderBoardController Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<LeaderBoardController>();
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

  /// <summary>
  /// Calls back at once when already registered; the mark is cleared only when the server took the user.
  /// </summary>
  public void RegisterNewUser(System.Action<bool> callback)
  {
    if (!PlayerPrefs.HasKey(GameSettings.PP_UnregisteredUser))
    {
      callback(true);
      return;
    }

    string nick = PlayerPrefs.GetString(GameSettings.PP_NICK_KEY, string.Empty);
    LeaderBoardManager.Instance.RegisterUser(GameSettings.DUI, nick, delegate(bool success)
    {
      if (success)
      {
        PlayerPrefs.DeleteKey(GameSettings.PP_UnregisteredUser);
      }
      callback(success);
    });
  }
}
