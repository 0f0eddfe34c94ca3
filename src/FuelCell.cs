/*
 * Pickup along the tunnel: the IsCentered setter moves the cell mesh to one of two pivot
 * positions, and a player hit adds one fuel cell and plays a sound.
 */
using UnityEngine;

public class FuelCell : TunnelObject
{
  public Transform fuelCellTransform;

  public Transform CenteredPivot;
  public Transform NonCenteredPivot;

  private bool isCentered;

  public bool IsCentered
  {
    get
    {
      return isCentered;
    }

    set
    {
      isCentered = value;

      fuelCellTransform.localPosition = isCentered ? CenteredPivot.localPosition : NonCenteredPivot.localPosition;
    }
  }

  public AudioSource pickupSFX;
  
  private void OnPlayerHit()
  {
    PlayerController.Instance.FuelCellCounter++;
		pickupSFX.Play();
  }
}
