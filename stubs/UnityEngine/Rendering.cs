// Stand-in for the engine's rendering side: renderers, sprites, materials, cameras and gizmos.
// Nothing is drawn; the components keep their fields, and a camera projects points for scripts.
using System;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		public int sortingOrder { get; set; }

		// Nothing is drawn, so "visible" means enabled on an active object
		public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;

		// Size before scaling; subclasses with a size of their own override it
		protected virtual Vector3 LocalSize => new Vector3(1, 1, 0);

		// World box: centred on the object, local size times the absolute world scale
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 l = LocalSize;
				Vector3 size = new Vector3(l.x * Math.Abs(s.x), l.y * Math.Abs(s.y), l.z * Math.Abs(s.z));
				return new Bounds(transform.position, size);
			}
		}
	}

	// Placeholder image asset
	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		// Sprite size in local units, used for bounds
		public Vector2 size { get; set; } = new Vector2(1, 1);

		protected override Vector3 LocalSize => new Vector3(size.x, size.y, 0);
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace { get; set; } = true;
		// Kept for inspection only
		internal Vector3[] positions = new Vector3[2];
		internal float startWidth = 1, endWidth = 1;

		public void SetVertexCount(int count)
		{
			Array.Resize(ref positions, Math.Max(0, count));
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) {
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		protected internal override void OnCloned()
		{
			base.OnCloned();
			positions = (Vector3[])positions.Clone();
		}
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1;
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float aspect => Screen.width / (float)Screen.height;
		public RenderTexture targetTexture { get; set; }

		// Draws nothing: the target texture keeps what it holds
		public void Render()
		{
		}

		// Perspective projection through the camera's position and rotation (its scale is ignored)
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = local.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Vector3(
				0.5f + local.x / (2 * halfHeight * aspect),
				0.5f + local.y / (2 * halfHeight),
				local.z);
		}
	}

	// Editor drawing: nothing is drawn
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
