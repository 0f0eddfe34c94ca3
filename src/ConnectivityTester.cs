using UnityEngine;

public class ConnectivityTester
{
  /// <summary>
  /// Whether the device has any network at all.
  /// </summary>
  public static bool HasInternet
  {
    get
    {
      return Application.internetReachability != NetworkReachability.NotReachable;
    }
  }
}
