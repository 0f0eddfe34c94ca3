// Replacement for HOTween (Holoville.HOTween), written from the game's calls; not the HOTween library.
// The callback delegate, the enums and the fluent parameter builders.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	using Holoville.HOTween.Core;

	/// <summary>Penner's easing equations (Back overshoots by 1.70158); AnimationCurve evaluates the tween's curve.</summary>
	public enum EaseType
	{
		Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInBack, EaseOutBack, EaseInOutBack, AnimationCurve
	}

	/// <summary>Everything runs in the driver's Update; only TimeScaleIndependentUpdate differs (unscaled time).</summary>
	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

	/// <summary>On odd loops Yoyo plays the ease mirrored in value, YoyoInverse plays it backwards in time.</summary>
	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public enum CallbackType { OnComplete, OnRewinded }

	public class TweenParms
	{
		internal readonly List<Tweener.Prop> props = new List<Tweener.Prop>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal AnimationCurve curve;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onComplete;

		/// <summary>A public field or property of the target: float, Vector3, Quaternion or Color.</summary>
		public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }

		/// <summary>Relative: the end is start + endValue (start * endValue for a Quaternion).</summary>
		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add(new Tweener.Prop { name = propName, value = endValue, relative = isRelative });
			return this;
		}

		/// <summary>The default, when no ease is given, is EaseOutQuad.</summary>
		public TweenParms Ease(EaseType easeType) { this.easeType = easeType; return this; }
		public TweenParms Ease(AnimationCurve animationCurve) { easeType = EaseType.AnimationCurve; curve = animationCurve; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }

		/// <summary>Counts below 1 play once.</summary>
		public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }

		public TweenParms AutoKill(bool active) { autoKill = active; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	public class SequenceParms
	{
		internal bool autoKill = true;
		internal UpdateType updateType;

		public SequenceParms AutoKill(bool active) { autoKill = active; return this; }
		public SequenceParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
	}
}
