using UnityEngine;

/// <summary>
/// The battery fill takes this color from this percentage (0 to 1) up.
/// </summary>
[System.Serializable]
public class BatteryColor
{
	public float percentage;
	public Color color;
}
