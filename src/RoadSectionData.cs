/*
 * Asset describing one kind of road: one section per direction and a weighted bag of road data to
 * switch to next. OnEnable fills the direction lookup and the bag, repeating each entry by its
 * probability. GetNextRoadData walks the bag and reshuffles it when the end is reached.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoadSectionProbability
{
  public RoadSectionData roadData;
  public int probability = 1;
}
public class RoadSectionData : ScriptableObject
{
  public List<RoadSection> roadSections = new List<RoadSection>();
  
  public int minSequenceLength = 8;
  public int maxSequenceLength = 12;
  
  private Dictionary<RoadSectionDirection, RoadSection> roadSectionDict = new Dictionary<RoadSectionDirection, RoadSection>();

  private List<RoadSectionData> shuffleList = new List<RoadSectionData>();
  private List<RoadSectionData> shuffleBag = new List<RoadSectionData>();
  private int pCounter = 0;
  
  public RoadSectionProbability[] probabilities;
  
  public RoadSectionData GetNextRoadData()
  {
    // The first pass walks the bag in authored order, because shuffling happens only after the bag
    // is used up.
    var dataPiece = shuffleBag[pCounter++];
    
    if(pCounter == shuffleBag.Count)
    {
      ShuffleProbabilities();
    }
    
    return dataPiece;
  }
  
  void OnEnable()
  {
    shuffleBag.Clear();
    roadSectionDict.Clear();
    foreach(var section in roadSections)
    {
      // Two sections with the same direction make Add throw.
      roadSectionDict.Add(section.direction, section);
    }
    
    foreach(var probability in probabilities)
    {
      for(int count = 0; count < probability.probability; count++)
      {
        shuffleBag.Add(probability.roadData);
      }
    }

    pCounter = 0;
  }
  
  void ShuffleProbabilities()
  {
    pCounter = 0;
    List<RoadSectionData> newList = new List<RoadSectionData>();
    while(shuffleBag.Count > 0)
    {
      int index = Random.Range(0, shuffleBag.Count);
      newList.Add(shuffleBag[index]);
      shuffleBag.RemoveAt(index);
    }
    
    shuffleBag = newList;
    
  }
  
  public RoadSection GetSection(RoadSectionDirection dir)
  {
    if(roadSectionDict[dir] == null)
      Debug.Log("section is null");
    return roadSectionDict[dir];
  }
}
