/*
 * Pooled road piece described by its path nodes. EndNode is the last node, and Length counts 50
 * units per gap between nodes, so 5 nodes give 200.
 */
using UnityEngine;

public class RoadSection : PoolObject
{
    public RoadSectionDirection direction;
    public Transform[] pathNodes;

    public Transform EndNode
    {
        get
        {
            return pathNodes[pathNodes.Length -1];
        }
    }

    public float Length
    {
        get
        {
            return 50f * (pathNodes.Length-1);
        }
    }

    public override void OnSpawn()
    {
        
    }

    public override void OnDespawn()
    {
        
    }
}
