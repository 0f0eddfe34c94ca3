// Stand-in for the Everyplay replay recording service, written from the game's calls; not the Everyplay SDK.
using UnityEngine;

public static class Everyplay
{
	public static void StartRecording() { Debug.Log("Everyplay: recording started"); }
	public static void StopRecording() { Debug.Log("Everyplay: recording stopped"); }
	public static void SetMetadata(string key, object value) { Debug.Log("Everyplay: metadata " + key + " = " + value); }
	public static void ShowSharingModal() { Debug.Log("Everyplay: sharing modal shown"); }
}
