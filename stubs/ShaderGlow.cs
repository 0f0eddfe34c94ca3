// Stand-in for the crate's glow shader effect, written from the game's calls; not the real shader script.
using UnityEngine;

public class shaderGlow : MonoBehaviour
{
	public void lightOn() { Debug.Log("shaderGlow: light on"); }
	public void lightOff() { Debug.Log("shaderGlow: light off"); }
}
