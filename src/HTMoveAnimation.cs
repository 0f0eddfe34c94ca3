/*
 * Moves an object by a relative offset in local or world space through HOTween. A green,
 * translucent gizmo previews where the object will land. For example, an offset of (0,2,0) with To
 * moves from y to y+2; From starts at y+2 and ends at y.
 */
using UnityEngine;
using Holoville.HOTween;

public enum AnimationSpace 
{
	Local,
	World
}

public class HTMoveAnimation : HTControl
{
	#region Class Variables	
	
	public Vector3 positionOffset;		// The offset that will be added to the current position of the object
	public AnimationSpace space; 		// On which space will this animation work ? Local, World?

	[HideInInspector]
	public Vector3 gizmosCenter; // The position that will be selected due to Gizmos

	public bool useQuadTransition;
	
	#endregion Class Variables
	
	#region Unity Methods

	void OnDrawGizmosSelected ()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if(meshFilter != null)
		{
			Gizmos.color = new Color(0,1,0, .15f);
			// The box is centred on the mesh bounds centre in world space plus the offset. Its
			// size is the bounds size passed through the object's rotation and scale.
			gizmosCenter = transform.TransformPoint(meshFilter.sharedMesh.bounds.center) + positionOffset;
			Gizmos.DrawCube(gizmosCenter, Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale) * meshFilter.sharedMesh.bounds.size);
		}else
		{
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			if(boxCollider != null)
			{
				Gizmos.color = new Color(0,1,0, .15f);
				// Without a mesh, the collider size is drawn as is, centred on the transform
				// position plus the offset.
				Gizmos.DrawCube(transform.position + positionOffset, boxCollider.size);
			}
		}
	}
	#endregion Unity Methods	
	#region Class Methods
	
	public override Tweener ToAnimation ()
	{
		string property = space == AnimationSpace.Local ? "localPosition" : "position";	
		if(easeType == EaseType.AnimationCurve)
		{
			// The true flag makes positionOffset relative to the current position instead of an
			// absolute target.
			tween = HOTween.To (transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(curve));
		}else
		{
			tween = HOTween.To (transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(easeType));			
		}

		return tween;
	}

	public override Tweener FromAnimation ()
	{
		string property = space == AnimationSpace.Local ? "localPosition" : "position";	
		if(easeType == EaseType.AnimationCurve)
		{
			tween = HOTween.From (transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(curve));
		}else
		{
			tween = HOTween.From (transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(easeType));			
		}
		
		return tween;

	}
	#endregion Class Methods

}
