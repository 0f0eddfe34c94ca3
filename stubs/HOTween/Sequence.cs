// Replacement for HOTween (Holoville.HOTween), written from the game's calls; not the HOTween library.
// A sequence: tweeners and callbacks placed on one time line, played as a whole.
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>Waits for Play, PlayForward or PlayBackwards; its tweens are driven only by it.</summary>
	public class Sequence : TweenBase
	{
		readonly List<KeyValuePair<float, Tweener>> tweens = new List<KeyValuePair<float, Tweener>>();
		readonly List<KeyValuePair<float, TweenDelegate.TweenCallback>> callbacks = new List<KeyValuePair<float, TweenDelegate.TweenCallback>>();
		float duration;

		public Sequence(SequenceParms parms)
		{
			autoKill = parms.autoKill;
			updateType = parms.updateType;
			HOTweenDriver.Add(this);
		}

		/// <summary>Multiplies the time that passes each frame.</summary>
		public float timeScale
		{
			get { return speed; }
			set { speed = value; }
		}

		internal override float Length { get { return duration; } }

		/// <summary>The tween stops playing by itself and starts at this time of the sequence.</summary>
		public void Insert(float time, Tweener tween)
		{
			tween.nested = true;
			tween.playing = false;
			tween.position = 0;
			HOTweenDriver.Remove(tween);
			tweens.Add(new KeyValuePair<float, Tweener>(time, tween));
			duration = Math.Max(duration, time + tween.Length);
		}

		/// <summary>Fires when a forward play passes this time.</summary>
		public void InsertCallback(float time, TweenDelegate.TweenCallback callback)
		{
			callbacks.Add(new KeyValuePair<float, TweenDelegate.TweenCallback>(time, callback));
			duration = Math.Max(duration, time);
		}

		public void AppendInterval(float duration) { this.duration += duration; }

		/// <summary>Replaces the earlier callback of that type.</summary>
		public void ApplyCallback(CallbackType callbackType, TweenDelegate.TweenCallback callback)
		{
			if (callbackType == CallbackType.OnComplete)
				onComplete = callback;
			else
				onRewinded = callback;
		}

		/// <summary>Each tween goes to its own time (the sequence's minus its insert time, clamped to its length).</summary>
		internal override void MoveTo(float p, bool force)
		{
			if (killed)
				return;
			position = p;
			foreach (var item in tweens.ToArray())
				item.Value.MoveTo(Math.Max(0, Math.Min(p - item.Key, item.Value.Length)), force);
		}

		/// <summary>In time order; stops when a callback kills or moves the sequence.</summary>
		internal override void Passed(float from, float to)
		{
			foreach (var item in callbacks.Where(c => c.Key > from && c.Key <= to).OrderBy(c => c.Key).ToArray())
			{
				if (killed || position != to)
					return;
				if (item.Value != null)
					item.Value();
			}
		}

		/// <summary>Kills its tweens too.</summary>
		public override void Kill()
		{
			base.Kill();
			foreach (var item in tweens)
				item.Value.Kill();
		}
	}
}
