// Stand-in for the Unity engine (namespace UnityEngine), written for this project: only the
// members it calls. Engine plays the engine's own loop (frames, keys, focus, scene requests)
// and its screen: each visible change is printed as one line and kept in Engine.Log.
using System.Collections;
using System.Reflection;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame here lasts exactly this 1/30 s, so a wait of 0.6 is 18 frames; Unity's frame
		/// times vary.
		/// </summary>
		public const float Step = 1/30f;
		public static readonly List<GameObject> Objects = new();
		public static readonly List<string> Log = new();
		// The first scene asked for since the last load; the host loads it after the frame.
		public static string Scene;
		internal static float gameTime, realTime;
		internal static KeyCode? key;
		
		public static void Print(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}
		
		static List<MonoBehaviour> Behaviours() => Objects.Where(g => g.own).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		
		public static void Frame()
		{
			realTime += Step;
			gameTime += Step*Time.timeScale;
			// Only Update runs each frame; Start is never called here, unlike Unity, which calls
			// it once before a behaviour's first Update.
			foreach(MonoBehaviour b in Behaviours()) if(b.enabled && b.gameObject.own) b.Call("Update");
			foreach(MonoBehaviour b in Behaviours()) b.RunInvokes();
		}
		
		public static void Run(float seconds)
		{
			for(int i = (int)Math.Round(seconds/Step); i > 0; i--) Frame();
		}
		
		public static void KeyDown(KeyCode pressed)
		{
			key = pressed;
			Frame();
			key = null;
		}
		
		public static void Focus(bool focus)
		{
			foreach(MonoBehaviour b in Behaviours()) b.Call("OnApplicationFocus", focus);
		}
		
		// Unloads the scene: every object is destroyed, as when the engine loads another.
		public static void Clear()
		{
			foreach(GameObject g in Objects) g.destroyed = true;
			Objects.Clear();
		}
	}
	
	public class Object
	{
		public virtual string name { get; set; }
		internal virtual bool Gone => false;
		
		static bool Dead(Object o) => (object)o == null || o.Gone;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		
		/// <summary>
		/// Acts at once and ignores anything but a GameObject, unlike Unity, which finishes
		/// destruction after the current Update loop and can also destroy a single component.
		/// </summary>
		public static void Destroy(Object o)
		{
			if(!(o is GameObject g) || g == null) return;
			Engine.Print("destroyed " + g.name);
			foreach(GameObject d in g.Tree().ToList())
			{
				d.destroyed = true;
				Engine.Objects.Remove(d);
			}
			g.transform.parent = null;
		}
		
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(original is Component c ? c.gameObject : (GameObject)original, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.euler;
			return original is Component k ? copy.GetComponent(k.GetType().Name) : copy;
		}
		
		static GameObject Copy(GameObject g, Transform parent)
		{
			GameObject copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, own = g.own };
			copy.transform.parent = parent;
			// Components are made anew by type, so their field values are not copied, unlike
			// Unity's Instantiate, which clones them.
			foreach(Component c in g.components.Skip(1)) copy.AddComponent(c.GetType());
			foreach(Transform t in g.transform) Copy(t.gameObject, copy.transform);
			return copy;
		}
	}
	
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool own = true;
		internal bool destroyed;
		internal readonly List<Component> components = new();
		public readonly Transform transform;
		
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.Objects.Add(this);
		}
		
		internal override bool Gone => destroyed;
		public AudioSource audio => GetComponent<AudioSource>();
		
		// The object's own flag; Find sees only active objects.
		public bool active
		{
			get => own;
			set
			{
				if(own != value) Engine.Print((value ? "shown " : "hidden ") + name);
				own = value;
			}
		}
		
		public void SetActiveRecursively(bool on)
		{
			active = on;
			Set(on);
		}
		
		internal void Set(bool on)
		{
			foreach(GameObject g in Tree()) g.own = on;
		}
		
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);
		
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		
		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}
		
		public void SendMessage(string method)
		{
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(method);
		}
		
		/// <summary>
		/// Checks only each object's own flag, so a shown child of a hidden parent is found here,
		/// while Unity's Find skips it.
		/// </summary>
		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.own && g.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.own && g.tag == tag).ToArray();
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.audio;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool Gone => gameObject.destroyed;
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
		class Pending
		{
			public string method;
			public float time, repeat;
		}
		
		readonly List<Pending> invokes = new();
		
		internal void Call(string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		
		// Invokes run on game time: a time scale of 0 holds them.
		public void Invoke(string method, float delay) => InvokeRepeating(method, delay, 0);
		public void InvokeRepeating(string method, float delay, float rate) => invokes.Add(new Pending { method = method, time = Engine.gameTime + delay, repeat = rate });
		public void CancelInvoke(string method) => invokes.RemoveAll(p => p.method == method);
		
		internal void RunInvokes()
		{
			foreach(Pending p in invokes.ToList())
			{
				if(p.time > Engine.gameTime || !invokes.Contains(p)) continue;
				if(p.repeat > 0) p.time += p.repeat;
				else invokes.Remove(p);
				Call(p.method);
			}
		}
		
		public static void print(object message) => Engine.Print("print " + message);
	}
	
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new();
		Transform up;
		public Vector3 position;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		
		public Transform parent
		{
			get => up;
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
			}
		}
		
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
	
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x*f, v.y*f, v.z*f);
	}
	
	public struct Quaternion
	{
		internal Vector3 euler;
		public static Quaternion identity => default;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { euler = euler };
	}
	
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}
	
	public static class Screen
	{
		public static bool fullScreen;
	}
	
	public static class AudioListener
	{
		/// <summary>
		/// Starts at 0 here, unlike Unity, where the listener volume starts at 1.
		/// </summary>
		public static float volume;
	}
	
	public static class Time
	{
		public static float timeScale = 1;
		public static float realtimeSinceStartup => Engine.realTime;
	}
	
	public static class Resources
	{
		// The file of that name under the Resources folder beside the program.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if(File.Exists(file + ".png")) return new Texture2D(file + ".png");
			return File.Exists(file + ".wav") ? new AudioClip { name = Path.GetFileName(path) } : null;
		}
	}
	
	public class AudioClip : Object
	{
	}
	
	public class AudioSource : Behaviour
	{
		public void Play() => Engine.Print("play " + name);
		public void PlayOneShot(AudioClip clip) => Engine.Print("sound " + clip?.name + " on " + name);
	}
	
	public class ParticleSystem : Component
	{
		public void Play() => Engine.Print("particles " + name);
	}
	
	public class Texture2D : Object
	{
		readonly ImageResult pixels;
		
		internal Texture2D(string file)
		{
			pixels = ImageResult.FromMemory(File.ReadAllBytes(file), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
		}
		
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(pixels.Data, pixels.Width, pixels.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}
	
	// Kept in one plain text file in the working directory: read when first used, written by Save.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		
		static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();
		
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int v) ? v : defaultValue;
		public static string GetString(string key) => Prefs.GetValueOrDefault(key, string.Empty);
		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value));
		public static void DeleteAll() => prefs = new Dictionary<string, string>();
	}
	
	public enum KeyCode
	{
		Escape
	}
	
	public static class Input
	{
		public static bool GetKeyDown(KeyCode k) => Engine.key == k;
	}
	
	public static class Application
	{
		public static string loadedLevelName;
		
		public static void LoadLevel(string name)
		{
			Engine.Print("scene " + name);
			Engine.Scene ??= name;
		}
		
		public static void OpenURL(string url) => Engine.Print("url " + url);
	}
}
