// Stand-in for the Unity engine: meshes, materials, renderers, textures, the camera, animation and audio,
// kept as plain data. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		public void Clear(bool keepVertexLayout = true) {
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
		}

		/// <summary>
		/// Empty here; in Unity it marks the mesh for frequent updates.
		/// </summary>
		public void MarkDynamic() { }
	}

	public class MeshFilter : Component {
		private Mesh _mesh;
		public Mesh mesh { get { if (_mesh == null) _mesh = new Mesh(); return _mesh; } }
	}

	public class Material : Object {
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset;

		internal Material() { }

		public Material(Material source) {
			floats = new Dictionary<string, float>(source.floats);
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		public float GetFloat(string name) {
			float value;
			return floats.TryGetValue(name, out value) ? value : 0;
		}
	}

	public class Renderer : Component {
		private Material _material;
		public bool enabled = true;

		public Material material {
			get { if (_material == null) _material = new Material(); return _material; }
			set { _material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		private Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white;
		public Color endColor = Color.white;

		public int positionCount { get { return positions.Length; } }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }

		public void SetColors(Color start, Color end) {
			startColor = start;
			endColor = end;
		}
	}

	public class Texture2D : Object {
		private Color[] pixels;
		public readonly int width;

		public Texture2D(int width, int height) {
			this.width = width;
			pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
	}

	/// <summary>
	/// A perspective camera on a 1280 by 720 screen.
	/// </summary>
	public class Camera : Behaviour {
		/// <summary>
		/// Fixed in this stub, while Unity reads the field of view from the camera and the pixel
		/// size from the screen.
		/// </summary>
		private const float fieldOfView = 60;
		private const float pixelWidth = 1280;
		private const float pixelHeight = 720;

		/// <summary>
		/// The active camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (2 * position.x / pixelWidth - 1) * tan * pixelWidth / pixelHeight;
			float y = (2 * position.y / pixelHeight - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public class Animation : Behaviour {
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Always returns true and never clears isPlaying, unlike Unity, which returns false when
		/// nothing can play and clears isPlaying when the clip ends.
		/// </summary>
		public bool Play() {
			isPlaying = true;
			return true;
		}
	}

	public struct Keyframe {
		public float time;
		public float value;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>
	/// Evaluates linearly between its keys, holding the end values outside them.
	/// </summary>
	[Serializable]
	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time) {
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object {
		public readonly float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;

		/// <summary>
		/// Empty in this stub, whereas Unity starts the clip.
		/// </summary>
		public void Play() { }
	}
}
