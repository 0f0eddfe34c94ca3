using UnityEngine;

/// <summary>
/// Panel with no behaviour of its own; opening and closing come from UIPanel.
/// </summary>
public class LoadingScreen : UIPanel {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
