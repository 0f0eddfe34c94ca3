using UnityEngine;

/// <summary>
/// Makes a copy of the road data asset at start and does nothing with it.
/// </summary>
public class scriptableObjectTest : MonoBehaviour {

	public RoadSectionData roadData;
	// Use this for initialization
	void Start () {
	
		RoadSectionData data = Instantiate(roadData) as RoadSectionData;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
