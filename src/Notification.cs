/// <summary>
/// What a post hands to each listener: its type and the optional data posted with it.
/// </summary>
public class Notification
{
  public NotificationType type;
  public object data;

  public Notification(NotificationType type, object data)
  {
    this.type = type;
    this.data = data;
  }
}
