// Stand-in for the Unity engine's services (UnityEngine): time, mouse, an orthographic camera,
// sphere raycasts, meshes and materials that keep their data, audio sources that keep their state,
// logging, prefs in memory, and the attributes. Not Unity itself: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 in this stub, unlike Unity, where it is the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		static bool button, buttonLastFrame;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 can be pressed in this stub; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int index) { return index == 0 && button; }
		public static bool GetMouseButtonDown(int index) { return index == 0 && button && !buttonLastFrame; }
		/// <summary>Stand-in only: the mouse, in screen pixels, and its left button.</summary>
		public static void SetMouse(Vector3 position, bool pressed)
		{
			mousePosition = position;
			button = pressed;
		}
		internal static void EndFrame() { buttonLastFrame = button; }
	}

	/// <summary>An orthographic camera looking along +z, without rotation.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 960, pixelHeight = 640;

		/// <summary>
		/// Any Camera on an active object counts in this stub, unlike Unity, which takes the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize, w = h * pixelWidth / pixelHeight;
			return transform.position + new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * pixelWidth / pixelHeight;
			var d = p - transform.position;
			return new Vector3((d.x / (2 * w) + 0.5f) * pixelWidth, (d.y / (2 * h) + 0.5f) * pixelHeight, d.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, 0)), Vector3.forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		/// <summary>The nearest sphere collider of an active object that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (var go in Engine.objects)
			{
				var sphere = go.GetComponent<SphereCollider>();
				if (sphere == null || !go.activeInHierarchy)
					continue;
				var oc = ray.origin - go.transform.position;
				float b = Vector3.Dot(oc, ray.direction);
				float d = b * b - (oc.sqrMagnitude - sphere.radius * sphere.radius);
				if (d < 0)
					continue;
				float t = -b - Mathf.Sqrt(d);
				// A ray that starts inside a sphere hits its far side in this stub; Unity does not
				// detect a collider that contains the ray's origin.
				if (t < 0)
					t = -b + Mathf.Sqrt(d);
				if (t < 0 || t >= best)
					continue;
				best = t;
				hit.point = ray.origin + ray.direction * t;
				hit.transform = go.transform;
			}
			return best < float.MaxValue;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		/// <summary>
		/// mesh and sharedMesh are one field in this stub; Unity's mesh getter first gives the
		/// filter its own copy of a shared mesh.
		/// </summary>
		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_Material;
		public Material material { get { return m_Material; } set { m_Material = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub; Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; private set; }
		public Texture mainTexture { get; set; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public void SetVector(string name, Vector4 value) { properties[name] = value; }
		public float GetFloat(string name) { return properties.ContainsKey(name) ? (float)properties[name] : 0; }
		public Vector4 GetVector(string name) { return properties.ContainsKey(name) ? (Vector4)properties[name] : new Vector4(); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Keeps its state; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public float volume = 1;
		/// <summary>
		/// Stays true after a clip ends in this stub, unlike Unity, where a clip that does not loop
		/// stops playing at its end.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public static class Debug
	{
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? (int)values[key] : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.ContainsKey(key) ? (float)values[key] : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum SystemLanguage { English, French, Other }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>From the current culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					default: return SystemLanguage.Other;
				}
			}
		}
	}

	public static class Resources
	{
		/// <summary>Inactive objects too.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Component
		{
			var found = new List<T>();
			foreach (var go in Engine.objects)
				foreach (var c in go.components)
					if (c is T)
						found.Add((T)c);
			return found.ToArray();
		}
	}

	/// <summary>Draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	/// <summary>Reads a file:// address in the background.</summary>
	public class WWW
	{
		Task<string> reading;
		public WWW(string url) { reading = Task.Run(() => File.ReadAllText(new Uri(url).LocalPath)); }
		public bool isDone { get { return reading.IsCompleted; } }
		public string text { get { return reading.Result; } }
	}

	/// <summary>Public fields and nested serializable classes, as the engine's own JSON reader.</summary>
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
