using System;
using UnityEngine;
using System.Collections.Generic;

public class BatteryController : MonoBehaviour 
{
	public BatteryColor[] batteryColors;

	public tk2dSprite batteryFill;
	private Color batteryColor;
	public tk2dSprite batteryOutline;

	/// <summary>
	/// Range 0 to 1; values outside are clamped by the setter.
	/// </summary>
	private float percentage = 1f; // decimal percentage. i.e: 50% -> .5f
	private List<BatteryColor> bColorList;
		 
	public float Percentage 
	{
		get { return percentage; }
		set {
			percentage = value;
			// Clamping before scaling keeps the fill from growing past or flipping around the
			// outline.
			percentage = Mathf.Clamp (percentage, 0, 1);
			batteryFill.transform.localScale = new Vector3 (percentage, 1, 1);
			
			// The list is sorted ascending, so the last threshold not above the value wins:
			// thresholds 0, .3, .6 with .5 pick the .3 color.
			foreach (var bColor in bColorList) {
				if (percentage >= bColor.percentage)
					batteryColor = bColor.color;
						
			}
			batteryFill.color = batteryColor;

		}
	}
	
	private float blinkTime;

	/// <summary>
	/// Sorting a copy keeps the inspector array order free to edit.
	/// </summary>
	void Awake()
	{
		// Copy the colors list and sort them by percentage 
		// this way you should be able to change the position of the colors and indices.
		bColorList = new List<BatteryColor>(batteryColors);
		bColorList.Sort((x, y) => x.percentage.CompareTo(y.percentage));
		// Runs the setter so scale and color match a full battery from the start.
		Percentage = 1;
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
}
