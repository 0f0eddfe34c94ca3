// Stand-in for the Unity engine (not Unity itself): renderers, cameras, audio sources, and physics on the world
// bounds of box colliders (raycasts, sphere casts, trigger enters). Nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class AudioSource : Behaviour
	{
		public int timesPlayed;

		public void Play() { timesPlayed++; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 320;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).tag == "MainCamera"); }
		}

		/// <summary>Orthographic: from the screen point on the camera's plane, straight ahead.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 offset = transform.right * ((position.x - Screen.width / 2f) * unit) + transform.up * ((position.y - Screen.height / 2f) * unit);
			return new Ray(transform.position + offset, transform.forward);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
	}

	public class Rigidbody : Component
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		internal virtual Bounds worldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The box's eight corners in the world, bounded on the world axes.</summary>
		internal override Bounds worldBounds
		{
			get
			{
				Vector3 min = Vector3.one * float.MaxValue, max = -min;
				for (int i = 0; i < 8; i++)
				{
					var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					var p = transform.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

		static IEnumerable<Collider> Active()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			float hit;
			return Active().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.worldBounds.IntersectRay(ray, out hit) && hit <= distance);
		}

		/// <summary>A ray against the boxes grown by the radius, on the default layers.</summary>
		public static bool SphereCast(Ray ray, float radius, float distance)
		{
			float hit;
			return Active().Any(c =>
			{
				var b = c.worldBounds;
				b.Expand(radius * 2);
				return (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && b.IntersectRay(ray, out hit) && hit <= distance;
			});
		}

		/// <summary>OnTriggerEnter on both objects when a collider with a Rigidbody starts to overlap another, one of them a trigger.</summary>
		internal static void Simulate()
		{
			var all = Active().ToArray();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (var a in all.Where(c => c.attachedRigidbody != null))
			{
				var body = a.attachedRigidbody;
				var bounds = a.worldBounds;
				foreach (var b in all)
				{
					if ((a.isTrigger || b.isTrigger) && b.attachedRigidbody != body && bounds.Intersects(b.worldBounds))
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (var pair in now.Where(p => !overlaps.Contains(p)).ToArray())
			{
				foreach (var c in pair.Key.gameObject.components.ToArray())
					Engine.Call(c, "OnTriggerEnter", pair.Value);
				foreach (var c in pair.Value.gameObject.components.ToArray())
					Engine.Call(c, "OnTriggerEnter", pair.Key);
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}
	}
}
