/// <summary>
/// The kinds of message NotificationCenter keeps separate listener lists for.
/// </summary>
public enum NotificationType
{
  GameStart,
  GameEnded,
  PlayerHit,
  PlayerJump,
  AcquiredLife,
  AdsShow,
  AdsHide
}
