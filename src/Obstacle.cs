/*
 * Tunnel object that, on player contact, removes a life and posts PlayerHit.
 */
using UnityEngine;

public class Obstacle : TunnelObject 
{
  public float activatingDistance;

  private void OnPlayerHit()
  {
    PlayerController.Instance.ApplyPlayerDamage();

    NotificationCenter.Post(NotificationType.PlayerHit);
  }
}
