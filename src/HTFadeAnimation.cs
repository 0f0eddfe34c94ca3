/*
 * Fades the color of the first tk2dSprite, tk2dTextMesh or tk2dSlicedSprite found on the object.
 * The tween runs toward or away from targetColor through HOTween and is stored in the inherited
 * tween field. The target is looked up in Awake.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HTFadeAnimation : HTControl
{	
	#region Class Variables
	private object _targetObject;
	private string _property = "color";
	public Color targetColor; // The target color of the fade	
	
	#endregion Class Variables
	#region Unity Methods
	void Awake()
	{
		_targetObject = GetTargetObject();
	}
	#endregion Unity Methods	
	
	#region Class Methods
	
	
	/// <summary>
	/// Gets the target object related to the control.
	/// </summary>
	/// <returns>
	/// The target object.
	/// </returns>
	private object GetTargetObject () {
		// Lookup order sets precedence: a sprite wins over a text mesh, which wins over a sliced
		// sprite.
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if(sprite != null)
			return sprite;
		
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		if(textMesh != null)
			return textMesh;

		tk2dSlicedSprite slicedSprite = GetComponent<tk2dSlicedSprite>();
		if(slicedSprite != null)
			return slicedSprite;

		Debug.LogError("No compatible component types were found. Upgrade the HTFadeAnimation to handle other components");
		return null;
		
	}
	

	public override Tweener ToAnimation ()
	{
		// Looked up again here in case Awake has not run yet.
		if(_targetObject == null )
		{
			_targetObject = GetTargetObject();
		}
		
		// The AnimationCurve case passes the curve instead of the enum ease.
		if(easeType == EaseType.AnimationCurve)
		{
			tween = HOTween.To (_targetObject, duration, new TweenParms ().Prop (_property, targetColor).Delay (delay).Ease (curve));
		}
		else
		{
			tween = HOTween.To (_targetObject, duration, new TweenParms ().Prop (_property, targetColor).Delay (delay).Ease (easeType));			
		}
		
		return tween;
	}

	/// <summary>
	/// This method reuses the target found in Awake. The fade starts at targetColor and returns to
	/// the color the object has now.
	/// </summary>
	public override Tweener FromAnimation ()
	{
		if(easeType == EaseType.AnimationCurve)
		{
			tween = HOTween.From (_targetObject, duration, new TweenParms ().Prop (_property, targetColor).Delay (delay).Ease (curve));
		}
		else
		{
			tween = HOTween.From (_targetObject, duration, new TweenParms ().Prop (_property, targetColor).Delay (delay).Ease (easeType));			
		}
		
		return tween;
	}
	#endregion Class Methods

}
