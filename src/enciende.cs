/*
 * Draws one button that turns the glow on elCubo's shaderGlow component on or off. isOn starts
 * false, so the first press turns the glow on.
 */
using UnityEngine;

public class enciende : MonoBehaviour {
	public GameObject elCubo;
	
	private bool isOn;

	 void OnGUI(){
		
		if (GUI.Button(new Rect (20, 20, 150, 60), "Crate On/Off")) {
			if(isOn == false)
			{
				shaderGlow sGlow = elCubo.GetComponent<shaderGlow>();
				sGlow.lightOn();	
				isOn =true;
			}else{
				shaderGlow sGlow = elCubo.GetComponent<shaderGlow>();
				sGlow.lightOff();	
				isOn =false;
			}
		}
	}

	void Start () {
	
	}
	
	void Update () {
		
	}
}
