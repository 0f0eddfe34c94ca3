using System.Collections.Generic;

/// <summary>
/// Static message hub: listeners register for a NotificationType and every post of that type reaches them.
/// </summary>
public static class NotificationCenter
{
  private static Dictionary<NotificationType, List<OnNotificationDelegate>> listeners = new Dictionary<NotificationType, List<OnNotificationDelegate>>();

  public static void AddListener(OnNotificationDelegate listener, NotificationType type)
  {
    if (!listeners.ContainsKey(type))
    {
      listeners.Add(type, new List<OnNotificationDelegate>());
    }
    listeners[type].Add(listener);
  }

  /// <summary>
  /// Delegates compare by target and method, so a new delegate for the same method removes the one added.
  /// </summary>
  public static void RemoveListener(OnNotificationDelegate listener, NotificationType type)
  {
    if (listeners.ContainsKey(type))
    {
      listeners[type].Remove(listener);
    }
  }

  public static void Post(NotificationType type)
  {
    Post(type, null);
  }

  /// <summary>
  /// Runs over a copy of the listeners, so a handler may add or remove listeners while the post runs.
  /// </summary>
  public static void Post(NotificationType type, object data)
  {
    if (!listeners.ContainsKey(type))
    {
      return;
    }
    Notification note = new Notification(type, data);
    foreach (var listener in listeners[type].ToArray())
    {
      listener(note);
    }
  }
}
