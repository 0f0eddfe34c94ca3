using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public enum HTAnimType
{
	From,
	To
}

/// <summary>
/// One tween per component; HTSequence groups all controls sharing animationName into one sequence.
/// </summary>
public abstract class HTControl : MonoBehaviour
{
	public HTAnimType animationType;
	public float duration = 0.5f;
	public EaseType easeType;
	public EaseType reverseEaseType;
	public float delay;
	
	public HTSequenceId animationName; // As a HTSequenceId, so that the user can use a dropdown list to enter the animation name
	
	public UpdateType updateType;
	
	[HideInInspector]
	public AnimationCurve curve; // In case EaseType is equals "EaseType.AnimationCurve"

	public Tweener tween; // The created animation

	
	/// <summary>
	/// Get a generic Tween animation
	/// </summary>
	/// <returns>
	/// The declared animation tween.
	/// </returns>
	public Tweener GetTween () {
		// From tweens from the set value to the current one; To goes from current to the set
		// value.
		if(animationType == HTAnimType.From)
			return FromAnimation();
		else
			return ToAnimation();
	}
	
	/// <summary>
	/// Each derived HTControl implement a 'To' animation
	/// </summary>
	public abstract Tweener ToAnimation();
	
	/// <summary>
	/// Each derived HTControl implement a 'From' animation
	/// </summary>
	public abstract Tweener FromAnimation();
	
	/// <summary>
	/// Changes the ease of the existing tween in place, so a sequence reused in both directions can
	/// ease differently each way.
	/// </summary>
	public void UpdateEaseType(bool isReversing)
	{
		if(tween != null)
			tween.easeType = isReversing ? reverseEaseType : easeType;
	}
}
