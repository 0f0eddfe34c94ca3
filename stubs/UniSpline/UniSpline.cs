// Replacement for UniSpline, written from the game's calls; not the UniSpline library. A Catmull-Rom curve with an arc-length table.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniSplineComponent : MonoBehaviour
{
	public BaseSpline Spline = new BaseSpline();
}

public class BaseSpline
{
	const int SamplesPerSegment = 12;

	readonly List<Vector3> points = new List<Vector3>();
	Vector3[] controls = new Vector3[0];
	float[] distances = new float[0];

	/// <summary>Total arc length since the last Build; 0 before.</summary>
	public float Length { get; private set; }

	public void AppendPoint(Vector3 p) { points.Add(p); }

	/// <summary>Curve through every appended point, end points doubled for the end tangents; arc length sampled per segment.</summary>
	public void Build()
	{
		int n = points.Count;
		Length = 0;
		if (n < 2)
		{
			controls = points.ToArray();
			distances = new float[0];
			return;
		}
		controls = new Vector3[n + 2];
		controls[0] = points[0];
		points.CopyTo(controls, 1);
		controls[n + 1] = points[n - 1];
		int samples = (n - 1) * SamplesPerSegment;
		distances = new float[samples + 1];
		double total = 0;
		Vector3 previous = points[0];
		for (int i = 1; i <= samples; i++)
		{
			Vector3 p = Evaluate(i / (float)SamplesPerSegment, false);
			total += (p - previous).magnitude;
			distances[i] = (float)total;
			previous = p;
		}
		Length = (float)total;
	}

	public SplineIterator GetIterator() { return new SplineIterator(this); }

	/// <summary>Position (or derivative) at a curve parameter: whole part is the segment, fraction the place in it.</summary>
	Vector3 Evaluate(float param, bool derivative)
	{
		int segment = Math.Min((int)param, controls.Length - 4);
		float t = param - segment;
		Vector3 p0 = controls[segment], p1 = controls[segment + 1], p2 = controls[segment + 2], p3 = controls[segment + 3];
		Vector3 a = 2 * p1, b = p2 - p0, c = 2 * p0 - 5 * p1 + 4 * p2 - p3, d = 3 * p1 - p0 - 3 * p2 + p3;
		if (derivative)
			return 0.5f * (b + 2 * t * c + 3 * t * t * d);
		return 0.5f * (a + t * b + t * t * c + t * t * t * d);
	}

	/// <summary>Curve parameter at an arc length: binary search in the table, linear inside the sample interval.</summary>
	float ParamAt(float distance)
	{
		int lo = 0, hi = distances.Length - 1;
		while (hi - lo > 1)
		{
			int mid = (lo + hi) / 2;
			if (distances[mid] <= distance)
				lo = mid;
			else
				hi = mid;
		}
		float span = distances[hi] - distances[lo];
		float u = span > 1e-6f ? Mathf.Clamp01((distance - distances[lo]) / span) : 0;
		return (lo + u) / SamplesPerSegment;
	}

	public class SplineIterator
	{
		readonly BaseSpline spline;
		float offset;

		internal SplineIterator(BaseSpline spline) { this.spline = spline; }

		/// <summary>Arc length from the start, clamped to [0, Length].</summary>
		public void SetOffset(float distance) { offset = Mathf.Clamp(distance, 0, spline.Length); }

		public Vector3 GetPosition()
		{
			if (spline.distances.Length < 2)
				return spline.controls.Length > 0 ? spline.controls[0] : spline.points.Count > 0 ? spline.points[0] : Vector3.zero;
			return spline.Evaluate(spline.ParamAt(offset), false);
		}

		/// <summary>Unit direction of travel; along the sample chord where the curve stalls, forward when there is no curve.</summary>
		public Vector3 GetTangent()
		{
			if (spline.distances.Length < 2)
				return Vector3.forward;
			float param = spline.ParamAt(offset);
			Vector3 tangent = spline.Evaluate(param, true).normalized;
			if (tangent != Vector3.zero)
				return tangent;
			float step = 1f / SamplesPerSegment, max = spline.distances.Length - 1;
			float from = Mathf.Clamp(param - step, 0, max * step), to = Mathf.Clamp(param + step, 0, max * step);
			tangent = (spline.Evaluate(to, false) - spline.Evaluate(from, false)).normalized;
			return tangent != Vector3.zero ? tangent : Vector3.forward;
		}
	}
}
