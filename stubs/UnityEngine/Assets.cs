// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// Rendering components and assets. Nothing is drawn; art is not shipped, so assets hold only the
// values that scripts read and write.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Color.white;
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			pixels = (Color[])colors.Clone();
		}

		public void Apply()
		{
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			objectName = source.objectName;
			foreach (KeyValuePair<string, Color> kv in source.colors)
				colors[kv.Key] = kv.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.black;
		}
	}

	public sealed class Font : Object
	{
		Material mat;

		public Material material { get { return mat ?? (mat = new Material()); } }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];

		// As in the engine, the arrays are copies.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
	}

	public sealed class MeshFilter : Component
	{
		Mesh shared;
		[NotCopied] bool owns;

		// The first use makes this filter's own copy of the shared mesh, as the engine does.
		public Mesh mesh
		{
			get
			{
				if (!owns)
				{
					Mesh m = new Mesh();
					if (!(shared is null))
					{
						m.objectName = shared.objectName;
						m.vertices = shared.vertices;
						m.normals = shared.normals;
					}
					shared = m;
					owns = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				owns = true;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		[NotCopied] bool owns;

		// The first use makes this renderer's own copy of the shared material, as the engine does.
		public Material material
		{
			get
			{
				if (!owns)
				{
					shared = shared is null ? new Material() : new Material(shared);
					owns = true;
				}
				return shared;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality = SkinQuality.Auto;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		// The first enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.objects)
				{
					if (!go.isActive || go.tag != "MainCamera")
						continue;
					foreach (Component c in go.components)
						if (c is Camera && ((Camera)c).isEnabled && !c.destroyed)
							return (Camera)c;
				}
				return null;
			}
		}

		// A screen point (pixels from the bottom left) at position.z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(nx * halfH * aspect, ny * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			float halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			if (Math.Abs(halfH) < 1e-9f)
				return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
			return new Vector3((local.x / (halfH * aspect) + 1f) * 0.5f * Screen.width, (local.y / halfH + 1f) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}

	public class GUIElement : Behaviour
	{
		// The element's rectangle on the screen in pixels from the bottom left.
		internal virtual Rect GetScreenRect()
		{
			return new Rect(0f, 0f, 0f, 0f);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return GetScreenRect().Contains(screenPosition);
		}
	}

	public sealed class GUIText : GUIElement
	{
		public string text = "";
		public Vector2 pixelOffset;
		Font fontAsset;
		Material mat;

		public Font font { get { return fontAsset ?? (fontAsset = new Font()); } }
		public Material material { get { return mat ?? (mat = font.material); } }
	}

	public sealed class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;

		// pixelInset, placed at the object's position in screen fractions (the scale is not used).
		internal override Rect GetScreenRect()
		{
			Vector3 pos = transform.position;
			return new Rect(pos.x * Screen.width + pixelInset.x, pos.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}
}
