// Stand-in for the Unity engine: only what the game's scripts call, and Engine, the host's side
// (scene load, frames, keys) that the example drives as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace DG.Tweening
{
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private Action _listeners;

		public void AddListener(Action listener)
		{
			_listeners += listener;
		}

		public void Invoke()
		{
			_listeners?.Invoke();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;

		// The renderer's measure: glyphs half the font size wide, wrapped to the rect's width, lines
		// 1.25 times the font size high.
		public float preferredHeight
		{
			get
			{
				RectTransform rect = (RectTransform)transform;
				int perLine = Math.Max(1, (int)((rect.offsetMax.x - rect.offsetMin.x) / (fontSize * 0.5f)));
				return (text.Length + perLine - 1) / perLine * fontSize * 1.25f;
			}
		}
	}

	public class Image : Component
	{
		public Color color = Color.white;
	}
}

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public class SerializeField : Attribute
	{
	}

	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero = new Vector3();
		public static Vector3 one = new Vector3 { x = 1, y = 1, z = 1 };
	}

	public struct Quaternion
	{
		public static Quaternion identity = new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string html, out Color color)
		{
			// Reads the string only as eight hex digits RRGGBBAA, and bad input throws instead of
			// returning false; Unity also takes #RGB, #RRGGBB and color names.
			uint rgba = uint.Parse(html.TrimStart('#'), NumberStyles.HexNumber);
			color = new Color { r = (rgba >> 24) / 255f, g = (rgba >> 16 & 255) / 255f, b = (rgba >> 8 & 255) / 255f, a = (rgba & 255) / 255f };
			return true;
		}
	}

	public class Material
	{
		public Color color;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static int Range(int min, int max)
		{
			return _random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Input
	{
		internal static List<KeyCode> Pressed = new List<KeyCode>(), Next = new List<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return Pressed.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			// True in the frame a press is delivered, the same as GetKeyDown; Unity's GetKeyUp is
			// true in the frame the key is released.
			return Pressed.Contains(key);
		}
	}

	public static class Application
	{
		/// <summary>
		/// The program's own folder here, unlike Unity's per-user data folder.
		/// </summary>
		public static string persistentDataPath = AppContext.BaseDirectory;
	}

	public static class JsonUtility
	{
		private static JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json)
		{
			// System.Text.Json reads and writes the HashSet of owned characters, which Unity's
			// JsonUtility does not serialize.
			return JsonSerializer.Deserialize<T>(json, _options);
		}

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), _options);
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Destroys at once, and the object never compares equal to null afterwards; Unity destroys
		/// at the end of the frame and then compares it as null.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if(obj is GameObject go)
			{
				go.SetActive(false);
				go.transform.SetParent(null);
				Engine.Objects.Remove(go);
			}
			else if(obj is Component component)
				component.gameObject.Components.Remove(component);
		}

		public static GameObject Instantiate(GameObject original)
		{
			// Copies only the object's components, not its children or transform; Unity clones the
			// whole hierarchy.
			GameObject copy = new GameObject(original.name + "(Clone)");
			foreach(Component component in original.Components)
				copy.Add((Component)component.MemberwiseClone());
			return copy;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class GameObject : Object
	{
		internal List<Component> Components = new List<Component>();
		public RectTransform transform = new RectTransform();
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		internal Component Add(Component component)
		{
			component.gameObject = this;
			Components.Add(component);
			Engine.Refresh(this);
			return component;
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		// Calls the named method, public or not, on every behaviour of the object; a text value is
		// converted to the method's parameter.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach(MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = behaviour.GetType().GetMethods(MonoBehaviour.Flags).FirstOrDefault(m => m.Name == methodName);
				if(method == null)
					continue;
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] args = parameters.Select(p => value == null ? (p.HasDefaultValue ? p.DefaultValue : null) : Convert.ChangeType(value, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				method.Invoke(behaviour, args);
			}
			if(!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal new object MemberwiseClone()
		{
			return base.MemberwiseClone();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private List<Transform> _children = new List<Transform>();
		public Transform parent;
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation;

		/// <summary>
		/// worldPositionStays is ignored: local values stay as they are either way.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			parent?._children.Remove(this);
			parent = newParent;
			newParent?._children.Add(this);
			Engine.Refresh(gameObject);
		}

		public Transform FindChild(string name)
		{
			return _children.FirstOrDefault(child => child.gameObject.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin, offsetMax;
	}

	public class Animator : Component
	{
		public void SetTrigger(string name)
		{
			Debug.Log(gameObject.name + " animation: " + name);
		}

		public void Rebind()
		{
		}
	}

	public class AudioSource : Component
	{
		public void Play()
		{
			Debug.Log(gameObject.name + " plays");
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		public float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public class MonoBehaviour : Component
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool IsAwake, IsOn;

		internal void Call(string methodName)
		{
			GetType().GetMethod(methodName, Flags, Type.EmptyTypes)?.Invoke(this, null);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			// Runs even when the object is inactive; Unity refuses to start a coroutine on an
			// inactive object.
			Engine.Step(this, routine);
		}
	}

	public static class Resources
	{
		// A TextAsset gets the file's text; a GameObject is built from a placeholder prefab that
		// lists one component type a line.
		public static T Load<T>(string path) where T : Object
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			if(file == null)
				return null;
			if(typeof(T) == typeof(TextAsset))
				return new TextAsset { text = File.ReadAllText(file) } as T;
			GameObject prefab = new GameObject(path);
			prefab.SetActive(false);
			foreach(string type in File.ReadAllLines(file))
				prefab.Add((Component)Activator.CreateInstance(Type.GetType(type)));
			return prefab as T;
		}
	}

	public static class Engine
	{
		internal static List<GameObject> Objects = new List<GameObject>();
		private static List<(MonoBehaviour owner, IEnumerator routine, float due, int frame)> _routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
		private static int _frame;

		public static void NewScene()
		{
			foreach(GameObject go in Objects.ToList())
				if(go.transform.parent == null)
					go.SetActive(false);
			Objects.Clear();
			_routines.Clear();
		}

		public static void Press(KeyCode key)
		{
			Input.Next.Add(key);
		}

		// One frame: keys pressed since the last one, Update of every behaviour that was enabled
		// when the frame began, then the coroutines that are due.
		public static void Frame(float deltaTime)
		{
			_frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.Pressed = Input.Next;
			Input.Next = new List<KeyCode>();
			foreach(MonoBehaviour behaviour in Objects.SelectMany(go => go.Components.OfType<MonoBehaviour>()).Where(b => b.IsOn).ToList())
				if(behaviour.IsOn)
					behaviour.Call("Update");
			foreach((MonoBehaviour owner, IEnumerator routine, float due, int frame) entry in _routines.ToList())
			{
				if(!_routines.Remove(entry) || !entry.owner.gameObject.activeInHierarchy)
					continue;
				if(entry.frame < _frame && entry.due <= Time.time)
					Step(entry.owner, entry.routine);
				else
					_routines.Add(entry);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if(routine.MoveNext())
				_routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.Seconds ?? 0f), _frame));
		}

		// Awake once, then OnEnable, when a behaviour's object becomes active in the hierarchy;
		// OnDisable when it stops being so. Children follow their parent.
		internal static void Refresh(GameObject go)
		{
			foreach(MonoBehaviour behaviour in go.Components.OfType<MonoBehaviour>().ToList())
			{
				bool on = go.activeInHierarchy;
				if(on && !behaviour.IsOn)
				{
					if(!behaviour.IsAwake)
					{
						behaviour.IsAwake = true;
						behaviour.Call("Awake");
					}
					behaviour.IsOn = true;
					behaviour.Call("OnEnable");
				}
				else if(!on && behaviour.IsOn)
				{
					behaviour.IsOn = false;
					behaviour.Call("OnDisable");
				}
			}
			foreach(Transform child in go.transform)
				Refresh(child.gameObject);
		}
	}
}
