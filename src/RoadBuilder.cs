/*
 * Builds the whole tunnel path at start. GeneratePath runs 70 sequences of road sections chosen by
 * a direction pattern. Each sequence draws a random length from the current section data and then
 * moves on to the next data. AppendPath chains each section's nodes onto the running end transform
 * and records them as tube nodes, whose positions finally become the spline points.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-section record shared by all of that section's tube nodes; objectCollection gathers objects
/// spawned against the section, such as fuel cells.
/// </summary>
[System.Serializable]
public class EnvironmentSpawnInfo
{
  public string name;
  public float length;

  public RoadSection instance;
  public List<ObjectSpawnInfo> objectCollection = new List<ObjectSpawnInfo>();
  
  public Vector3 position;
  public Quaternion rotation;

  public float distance;
  public bool isRendered;
}

[System.Serializable]
public class ObjectSpawnInfo
{
  public string name;
  
  public TunnelObject instance;
  
  public Vector3 position;
  public Quaternion parentRotation;
  
  public float angle;

  public float distance;
}

[System.Serializable]
public class TubeNodeInfo
{
  public EnvironmentSpawnInfo envSpawnInfo;

  public Vector3 position;
  public Quaternion rotation;
}

[RequireComponent(typeof(UniSplineComponent))]
public class RoadBuilder : MonoBehaviour 
{
  public const float FEET_CONSTANT = 20;
  public RoadSectionData roadSectionData;
  public UniSplineComponent  uniSplineComp;
  private float distance;
  public int[] pattern;
  public List<TubeNodeInfo> tubeNodeInfos = new List<TubeNodeInfo>();

  private Quaternion cRotation = Quaternion.identity;
  private Vector3 cPosition = Vector3.zero;
  
  private static RoadBuilder instance;
  
  public static RoadBuilder Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<RoadBuilder>();
      }
      return instance;
    }
  }
  
  #region Awake method
  private void Awake() 
  {
    if (instance != null && instance != this)
    {
      Destroy (this);
      return;
    }
    instance = this;
  }
  #endregion

	public void GeneratePath()
	{
		ChainedSequenceExtractor sequenceExtractor = new ChainedSequenceExtractor();
		
		// The pattern list is read cyclically, with iterIndex wrapping to 0 at the end, so any
		// number of sections can be drawn from it.
		var iterList = sequenceExtractor.CreatePattern(pattern, 100);
		
		int iterIndex = 0;

    distance = 0;
		
		for(int pIndex = 0; pIndex < 70; pIndex++)
		{
			var totalLength = Random.Range(roadSectionData.minSequenceLength, roadSectionData.maxSequenceLength);
			
			for(int index = 0; index < totalLength; index++)
			{
				AppendPath(roadSectionData.GetSection((RoadSectionDirection)iterList[iterIndex++]));
				if(iterIndex == iterList.Count)
				{
					iterIndex = 0;
				}
			}
			roadSectionData = roadSectionData.GetNextRoadData();
		}

    for(int index = 0; index < tubeNodeInfos.Count; index++)
    {
      var tNodeInfo = tubeNodeInfos[index];
      uniSplineComp.Spline.AppendPoint(tNodeInfo.position);
    }

    uniSplineComp.Spline.Build();
	}

  void AppendPath(RoadSection rSection)
  {
    var sectionNodes = rSection.pathNodes;

    EnvironmentSpawnInfo envInfo = null;

    // A section's last node is not added; it only sets the end transform that the next section
    // continues from.
    for(int index = 0; index < sectionNodes.Length-1; index++)
    {
      var localPosition = cPosition + (cRotation * sectionNodes[index].localPosition);

      var nodeInfo = new TubeNodeInfo();

      // Distance is counted before it is stored, so the first node of the whole path records 50 as
      // its section's distance.
      distance += 50;
      
      var localRotation = cRotation * sectionNodes[index].localRotation;

      nodeInfo.position = localPosition;
      nodeInfo.rotation = localRotation;

      if(index == 0)
      {
        envInfo = new EnvironmentSpawnInfo();
        
        envInfo.name = rSection.name;
        
        envInfo.length = rSection.Length;
        
        envInfo.position = localPosition;
        envInfo.rotation = localRotation;
				if(rSection == null)
					Debug.LogError("rSection is Null");
        envInfo.distance = distance;
      }

      nodeInfo.envSpawnInfo = envInfo;

      tubeNodeInfos.Add(nodeInfo);
    }

    // The section's end offset is rotated by the running rotation before it is added, so each
    // section bends with the path built so far.
    cPosition = cPosition + (cRotation * sectionNodes[sectionNodes.Length-1].localPosition);

    cRotation = cRotation * sectionNodes[sectionNodes.Length-1].localRotation;
  }
}
