// Replacement for HOTween (Holoville.HOTween), written from the game's calls; not the HOTween library.
// HOTween.To/From and the tweener: named fields or properties of a target, eased over delay + duration * loops.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		/// <summary>From the values at the first update to the given ones; plays at once.</summary>
		public static Tweener To(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms, false); }

		/// <summary>From the given values (set on the target now) to the current ones; plays at once.</summary>
		public static Tweener From(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms, true); }
	}

	public class Tweener : TweenBase
	{
		/// <summary>One tweened member: what was asked for, then the field or property and the two ends once known.</summary>
		internal sealed class Prop
		{
			internal string name;
			internal object value, start, end;
			internal bool relative;
			internal FieldInfo field;
			internal PropertyInfo property;
		}

		static readonly Type[] Tweenable = { typeof(float), typeof(Vector3), typeof(Quaternion), typeof(Color) };

		readonly object target;
		readonly List<Prop> props = new List<Prop>();
		readonly float duration, delay;
		readonly int loops;
		readonly LoopType loopType;
		bool started;

		public EaseType easeType { get; set; }
		public AnimationCurve easeAnimationCurve { get; set; }

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			if (target == null)
				throw new ArgumentNullException("target", "HOTween: no target to tween");
			this.target = target;
			this.duration = duration;
			delay = parms.delay;
			loops = Math.Max(parms.loops, 1);
			loopType = parms.loopType;
			easeType = parms.easeType;
			easeAnimationCurve = parms.curve;
			autoKill = parms.autoKill;
			onComplete = parms.onComplete;
			foreach (var spec in parms.props)
				props.Add(Bind(target.GetType(), spec));
			if (isFrom)
			{
				foreach (var p in props)
				{
					p.end = Get(p);
					p.start = p.relative ? Add(p.end, p.value) : p.value;
					Set(p, p.start);
				}
				started = true;
			}
			Run();
		}

		internal override float Length { get { return delay + duration * loops; } }

		internal override void MoveTo(float p, bool force)
		{
			if (killed || (!force && started && p == position))
				return;
			position = p;
			if (!started)
			{
				started = true;
				foreach (var prop in props)
				{
					prop.start = Get(prop);
					prop.end = prop.relative ? Add(prop.start, prop.value) : prop.value;
				}
			}
			float f = Fraction(p);
			foreach (var prop in props)
				Set(prop, f == 0 ? prop.start : Lerp(prop.start, prop.end, f));
		}

		/// <summary>The eased fraction at time t: the start during the delay, then loop after loop.</summary>
		float Fraction(float t)
		{
			float rel = t - delay;
			if (rel <= 0)
				return 0;
			int loop = duration > 0 ? (int)Math.Floor(rel / duration) : loops;
			float x = duration > 0 ? rel / duration - loop : 1;
			if (loop >= loops)
			{
				loop = loops - 1;
				x = 1;
			}
			if (loop % 2 == 0 || loopType == LoopType.Restart)
				return Ease(x);
			return loopType == LoopType.Yoyo ? 1 - Ease(x) : Ease(1 - x);
		}

		/// <summary>Penner's equations; an AnimationCurve ease without a curve is linear.</summary>
		float Ease(float x)
		{
			const float s = 1.70158f, s2 = s * 1.525f;
			float u = x - 1, d = 2 * x, e = 2 * x - 2;
			switch (easeType)
			{
				case EaseType.EaseInQuad: return x * x;
				case EaseType.EaseOutQuad: return -x * (x - 2);
				case EaseType.EaseInOutQuad: return x < 0.5f ? d * d / 2 : 1 - e * e / 2;
				case EaseType.EaseInCubic: return x * x * x;
				case EaseType.EaseOutCubic: return u * u * u + 1;
				case EaseType.EaseInOutCubic: return x < 0.5f ? d * d * d / 2 : (e * e * e + 2) / 2;
				case EaseType.EaseInBack: return x * x * ((s + 1) * x - s);
				case EaseType.EaseOutBack: return u * u * ((s + 1) * u + s) + 1;
				case EaseType.EaseInOutBack: return x < 0.5f ? d * d * ((s2 + 1) * d - s2) / 2 : (e * e * ((s2 + 1) * e + s2) + 2) / 2;
				case EaseType.AnimationCurve: return easeAnimationCurve == null ? x : easeAnimationCurve.Evaluate(x);
				default: return x;
			}
		}

		/// <summary>A public field or property of the target's type; a float may be given as any number.</summary>
		static Prop Bind(Type type, Prop spec)
		{
			var p = new Prop { name = spec.name, value = spec.value, relative = spec.relative, property = type.GetProperty(spec.name) };
			p.field = p.property == null ? type.GetField(p.name) : null;
			Type t = p.property != null ? p.property.PropertyType : p.field != null ? p.field.FieldType : null;
			if (t == typeof(float) && p.value is IConvertible)
				p.value = Convert.ToSingle(p.value);
			if (t == null || p.value == null || p.value.GetType() != t || Array.IndexOf(Tweenable, t) < 0)
				throw new ArgumentException("HOTween: " + type.Name + "." + p.name + " is not a float, Vector3, Quaternion or Color member to tween to " + spec.value);
			return p;
		}

		object Get(Prop p) { return p.property != null ? p.property.GetValue(target, null) : p.field.GetValue(target); }

		void Set(Prop p, object value)
		{
			if (p.property != null)
				p.property.SetValue(target, value, null);
			else
				p.field.SetValue(target, value);
		}

		static object Add(object a, object b)
		{
			if (a is float)
				return (float)a + (float)b;
			if (a is Vector3)
				return (Vector3)a + (Vector3)b;
			if (a is Quaternion)
				return (Quaternion)a * (Quaternion)b;
			return (Color)a + (Color)b;
		}

		static object Lerp(object a, object b, float t)
		{
			if (a is float)
				return (float)a + ((float)b - (float)a) * t;
			if (a is Vector3)
				return Vector3.LerpUnclamped((Vector3)a, (Vector3)b, t);
			if (a is Quaternion)
				return Quaternion.SlerpUnclamped((Quaternion)a, (Quaternion)b, t);
			return Color.LerpUnclamped((Color)a, (Color)b, t);
		}
	}
}
