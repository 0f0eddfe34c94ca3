/*
 * Cycles the main camera's background colour through the rColor list, and keeps the fog colour
 * matched to it. Each step waits duration seconds and then fades to the next entry, wrapping back
 * to the first after the last. The cycle runs until a GameEnded notification stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraBackgroundColorRandomizer : MonoBehaviour {
	public List<Color> rColor= new List<Color>();

	public float duration =3;
	private float fadeTime= 1.0f;

	// Use this for initialization
	void Awake () {
		NotificationCenter.AddListener(new OnNotificationDelegate(HandleGameEnded), NotificationType.GameEnded);
	}

	void OnDestroy(){
		NotificationCenter.RemoveListener(new OnNotificationDelegate(HandleGameEnded), NotificationType.GameEnded);
	}

	void HandleGameEnded(Notification note)
	{
		StopAllCoroutines ();
	}	

	void Start () {
		RenderSettings.fogColor = Camera.main.backgroundColor;
		StartCoroutine(RandomizerCoroutine());
	}
	
	IEnumerator RandomizerCoroutine(){
		int counter =0;
		while (true) {

			yield return new WaitForSeconds(duration);

			Color cColor= Camera.main.backgroundColor;
			float t=0;
			// The fade lerps from the colour captured before the loop, so t alone sets the
			// progress. With fadeTime 1 at 60 fps, t rises by about 0.017 per frame, so a fade
			// takes roughly 60 frames.
			while (t <=1) {
				Camera.main.backgroundColor= Color.Lerp(cColor,rColor[counter],t);
				
				RenderSettings.fogColor = Camera.main.backgroundColor;

				t+= Time.deltaTime/fadeTime;
				
				yield return null;
			}
			counter++;
			if (counter == rColor.Count) {

				counter=0;
			}

		}

	}
}
