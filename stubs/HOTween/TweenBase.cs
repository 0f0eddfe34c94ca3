// Replacement for HOTween (Holoville.HOTween), written from the game's calls; not the HOTween library.
// The play state shared by tweeners and sequences, and the behaviour that drives them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>A position on a time line of Length seconds, a direction and a playing flag.</summary>
	public abstract class TweenBase
	{
		/// <summary>Frame times summed in floats fall just short of round totals; this much counts as arrived.</summary>
		const float Slack = 1e-5f;

		internal float position, speed = 1;
		internal bool forward = true, playing, killed, nested, autoKill = true;
		internal UpdateType updateType;
		internal TweenDelegate.TweenCallback onComplete, onRewinded;

		internal TweenBase() { }

		internal abstract float Length { get; }

		/// <summary>Puts the values at time p; without force, a tween already placed at p is left alone.</summary>
		internal abstract void MoveTo(float p, bool force);

		/// <summary>A forward play went from one time to another (sequences fire their inserted callbacks).</summary>
		internal virtual void Passed(float from, float to) { }

		/// <summary>Resumes in the current direction; does nothing once a forward play has finished.</summary>
		public void Play()
		{
			if (!killed && (!forward || position < Length))
				Run();
		}

		public void Pause() { playing = false; }

		/// <summary>Already at the end: OnComplete fires at once.</summary>
		public void PlayForward()
		{
			if (killed)
				return;
			forward = true;
			if (position >= Length)
				Finish();
			else
				Run();
		}

		/// <summary>Already at the start: OnRewinded fires at once.</summary>
		public void PlayBackwards()
		{
			if (killed)
				return;
			forward = false;
			if (position <= 0)
				Rewound();
			else
				Run();
		}

		/// <summary>Back to the start values, paused, without callbacks.</summary>
		public void Rewind()
		{
			if (killed)
				return;
			playing = false;
			MoveTo(0, true);
		}

		/// <summary>To the end values; fires OnComplete and kills when AutoKill is on.</summary>
		public void Complete()
		{
			if (killed)
				return;
			MoveTo(Length, true);
			Finish();
		}

		/// <summary>For good: every later call does nothing.</summary>
		public virtual void Kill()
		{
			killed = true;
			playing = false;
			HOTweenDriver.Remove(this);
		}

		/// <summary>Only tweens outside a sequence are driven by themselves.</summary>
		internal void Run()
		{
			playing = true;
			if (!nested)
				HOTweenDriver.Add(this);
		}

		/// <summary>One frame of a self-driven play; a callback may pause, move or kill it meanwhile.</summary>
		internal void Advance()
		{
			if (killed || !playing)
				return;
			float from = position, dt = (updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			float to = forward ? (from + dt >= Length - Slack ? Length : from + dt) : (from - dt <= Slack ? 0 : from - dt);
			MoveTo(to, false);
			if (!forward)
			{
				if (to <= 0)
					Rewound();
				return;
			}
			Passed(from, to);
			if (!killed && playing && position == to && to >= Length)
				Finish();
		}

		void Finish()
		{
			playing = false;
			if (onComplete != null)
				onComplete();
			if (autoKill && !killed)
				Kill();
		}

		void Rewound()
		{
			playing = false;
			if (onRewinded != null)
				onRewinded();
		}
	}

	/// <summary>
	/// Updates the self-driven tweens and sequences, on a "HOTween" object made when first needed and made again after
	/// the old one was destroyed (a reset forgets the tweens with it).
	/// </summary>
	internal class HOTweenDriver : MonoBehaviour
	{
		static HOTweenDriver instance;
		readonly List<TweenBase> running = new List<TweenBase>();

		internal static void Add(TweenBase tween)
		{
			if (instance == null)
			{
				var go = new GameObject("HOTween");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<HOTweenDriver>();
			}
			if (!instance.running.Contains(tween))
				instance.running.Add(tween);
		}

		internal static void Remove(TweenBase tween)
		{
			if (instance != null)
				instance.running.Remove(tween);
		}

		void Update()
		{
			foreach (var tween in running.ToArray())
				tween.Advance();
			running.RemoveAll(t => t.killed || t.nested);
		}
	}
}
