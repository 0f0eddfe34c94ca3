/*
 * Tweens localScale toward or away from the absolute value in scale, easing only by easeType.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HTScaleAnimation : HTControl
{
	
	#region Class Variables
	
	public Vector3 scale;
	
	#endregion Class Variables
	
	#region Class Methods
	
	public override Tweener ToAnimation ()
	{
		tween = HOTween.To (transform, duration, new TweenParms().Prop("localScale", scale).Delay(delay).Ease(easeType));
		return tween;
	}

	public override Tweener FromAnimation ()
	{
		tween = HOTween.From (transform, duration, new TweenParms().Prop("localScale", scale).Delay(delay).Ease(easeType));
		return tween;
	}
	#endregion Class Methods

}
