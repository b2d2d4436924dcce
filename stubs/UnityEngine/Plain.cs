// Stand-in for the parts of Unity that this project only keeps as plain state: rendering, GUI, audio,
// terrain, input, player preferences and settings. Nothing is drawn or heard; the host reads the state.
// Written for this project's build; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The host drives this state frame by frame: GUI.BeginFrame empties the draw list,
	/// Input.BeginFrame turns held keys into this frame's presses, and each Reset returns its class
	/// to its starting values.
	/// </summary>
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader in this stub, unlike Unity, which returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
	}

	public static class Resources
	{
		/// <summary>The game's art is missing: every name loads as a blank texture of that name.</summary>
		public static Object Load(string path) { return new Texture2D { name = path }; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material((Shader)null);
		/// <summary>
		/// Visibility here comes only from the enabled and active flags, while Unity's isVisible is
		/// true only when some camera renders the object.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.inScene && gameObject.active; } }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Light : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.gray;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
	}

	public enum TextAnchor { UpperCenter }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew this frame: a texture or a text, with its rect and the GUI colour it was drawn in.</summary>
		public struct Drawn
		{
			public Rect rect;
			public Texture texture;
			public string text;
			public Color color;
		}

		public static Color color = Color.white;
		public static readonly List<Drawn> drawn = new List<Drawn>();

		internal static void Reset() { BeginFrame(); }

		internal static void BeginFrame()
		{
			drawn.Clear();
			color = Color.white;
		}

		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new Drawn { rect = position, texture = image, color = color }); }
		public static void Label(Rect position, string text) { drawn.Add(new Drawn { rect = position, text = text, color = color }); }
		/// <summary>
		/// The style is ignored, so styled text is recorded the same way as a plain label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool lockCursor;
		public static bool showCursor = true;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Material skybox;
		public static Color fogColor;

		internal static void Reset()
		{
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			skybox = null;
			fogColor = Color.gray;
		}
	}

	public struct TreeInstance
	{
		public Vector3 position;
	}

	public class TerrainData : Object
	{
		public TreeInstance[] treeInstances = new TreeInstance[0];
		public Vector3 size = new Vector3(100f, 30f, 100f);
		float[,] heights = new float[33, 33];

		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			var result = new float[height, width];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) result[y, x] = heights[yBase + y, xBase + x];
			return result;
		}

		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			for (int y = 0; y < values.GetLength(0); y++)
				for (int x = 0; x < values.GetLength(1); x++) heights[yBase + y, xBase + x] = values[y, x];
		}
	}

	public class Terrain : Behaviour
	{
		public static Terrain activeTerrain;
		public TerrainData terrainData;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float startedAt = -1f, playedFor;
		bool paused;

		public bool isPlaying
		{
			get { return startedAt >= 0f && !paused && clip != null && (loop || Time.time - startedAt + playedFor < clip.length); }
		}

		public void Play()
		{
			if (clip == null) return;
			startedAt = Time.time;
			playedFor = paused ? playedFor : 0f;
			paused = false;
		}

		public void Stop() { startedAt = -1f; paused = false; playedFor = 0f; }

		public void Pause()
		{
			if (!isPlaying) return;
			playedFor += Time.time - startedAt;
			paused = true;
		}

		/// <summary>
		/// The empty body plays nothing, while Unity creates a temporary audio source that plays
		/// the clip at that position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public enum KeyCode { Escape, Space, C, K, N }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), heldThisFrame = new HashSet<string>(), heldLastFrame = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Reset() { held.Clear(); heldThisFrame.Clear(); heldLastFrame.Clear(); axes.Clear(); }

		internal static void BeginFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(heldThisFrame);
			heldThisFrame.Clear();
			heldThisFrame.UnionWith(held);
		}

		static string KeyName(KeyCode key) { return key.ToString().ToLowerInvariant(); }

		/// <summary>The host holds or lets go of a named button ("Jump", "Attack", ...).</summary>
		public static void SetButton(string name, bool down) { Set("button:" + name, down); }
		/// <summary>The host holds or lets go of a key, by KeyCode or by name ("1", "e", "space").</summary>
		public static void SetKey(KeyCode key, bool down) { SetKey(KeyName(key), down); }
		public static void SetKey(string name, bool down) { Set("key:" + name.ToLowerInvariant(), down); }
		/// <summary>The host sets a named axis ("Horizontal", "Mouse X", ...).</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		static void Set(string id, bool down) { if (down) held.Add(id); else held.Remove(id); }

		static bool Down(string id) { return heldThisFrame.Contains(id) && !heldLastFrame.Contains(id); }

		/// <summary>
		/// An axis the host never set reads 0 in this stub, unlike Unity, which throws for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return heldThisFrame.Contains("button:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return Down("button:" + buttonName); }
		public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
		public static bool GetKey(string name) { return heldThisFrame.Contains("key:" + name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
		public static bool GetKeyDown(string name) { return Down("key:" + name.ToLowerInvariant()); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		/// <summary>The plain file that holds the preferences; setting it loads what the file holds.</summary>
		public static string FilePath
		{
			get { return path; }
			set
			{
				path = value;
				values.Clear();
				if (path == null || !File.Exists(path)) return;
				foreach (string line in File.ReadAllLines(path)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			if (path != null) File.WriteAllLines(path, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}

		/// <summary>
		/// Every set writes the whole file straight away, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Put(string key, string value) { values[key] = value; Save(); }

		public static void SetString(string key, string value) { Put(key, value); }
		public static void SetInt(string key, int value) { Put(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}
}
