// Stand-in for the Unity engine, the host of the game's scripts: the members the scripts call and
// the frame loop (Engine) that a host drives. There is no renderer, sound device or physics solver:
// sounds and screenshots are printed, colliders are boxes that never turn, bodies have no gravity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public static Vector3 up => new Vector3(0f, 1f, 0f);

		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public static class Mathf
	{
		public static float Floor(float f) => MathF.Floor(f);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode { Space, Escape, F1 }

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Input
	{
		internal static KeyCode[] down = { };

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		/// <summary>
		/// Only "Jump" is mapped here, to Space, and any other name gives false, unlike Unity,
		/// which reads the Input Manager and throws for a button that is not set up.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int seed { set => random = new System.Random(value); }

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Application
	{
		public static string loadedLevelName;

		internal static string pending;

		public static void LoadLevel(string name) => pending = name;

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.quit = true;
		}

		// No renderer: the file is written as an empty placeholder.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, new byte[0]);
			Console.WriteLine("screenshot " + filename);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		// Carried out at the end of the frame; until then the object is left out of rays and collisions.
		public static void Destroy(Object obj)
		{
			// Only GameObjects are accepted here, unlike Unity, whose Destroy also removes a
			// single component.
			var gameObject = (GameObject)obj;
			gameObject.destroyed = true;
			foreach (Transform child in gameObject.transform)
			{
				Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// The rotation argument is ignored, and only GameObjects can be copied, unlike Unity,
		/// which applies the rotation and also clones components.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copies = new Dictionary<Object, Object>();
			var copy = Copy(source, copies, position - source.transform.position, null);
			copy.name = source.name + "(Clone)";
			// References to objects inside the copied hierarchy are pointed at their copies.
			foreach (var component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for (var type = component.GetType(); type != null; type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var target))
						{
							field.SetValue(component, target);
						}
					}
				}
			}
			return copy;
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> copies, Vector3 shift, Transform parent)
		{
			var copy = new GameObject(source.name);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.position = source.transform.position + shift;
			copy.transform.parent = parent;
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)component.MemberwiseClone();
				copies[component] = clone;
				copy.components.Add(clone);
			}
			foreach (Transform child in source.transform)
			{
				Copy(child.gameObject, copies, shift, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform { get; }

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public AudioSource audio => GetComponent<AudioSource>();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var behaviour in GetComponents<MonoBehaviour>())
			{
				// Only public methods are found, and a message with no receiver is dropped
				// silently. Unity also calls non-public methods and by default logs an error when
				// nothing receives the message.
				var method = behaviour.GetType().GetMethod(methodName);
				method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public Renderer renderer => gameObject.GetComponent<Renderer>();

		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	// Positions are world positions; children move with their parent, turning is not carried to them.
	public class Transform : Component, IEnumerable
	{
		Vector3 world;

		Transform parentTransform;

		Vector3 facing = Vector3.forward;

		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get => world;
			set
			{
				var shift = value - world;
				world = value;
				foreach (var child in children)
				{
					child.position += shift;
				}
			}
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 right => Unit(Cross(Vector3.up, facing));

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		/// <summary>
		/// Only a direct child's exact name matches, unlike Unity, which also accepts
		/// slash-separated paths.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void LookAt(Vector3 worldPosition)
		{
			if (!worldPosition.Equals(world))
			{
				facing = Unit(worldPosition - world);
			}
		}

		// Along the object's own axes.
		public void Translate(Vector3 translation)
		{
			var side = right;
			position += side * translation.x + Cross(facing, side) * translation.y + facing * translation.z;
		}

		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		static Vector3 Unit(Vector3 v) => v * (1f / MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z));
	}

	// A box of the given size, centred on its object.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);

		public bool isTrigger;

		internal Vector3 position => transform.position;

		internal bool Overlaps(Collider other)
		{
			var d = position - other.position;
			return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2 && Math.Abs(d.z) < (size.z + other.size.z) / 2;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// One physics step of 0.02 s at mass 1.
		public void AddForce(Vector3 force) => velocity += force * 0.02f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		// For straight-down rays: the top of the highest box under the origin that is not above it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			// The direction argument is never read, unlike Unity, which casts along it.
			var tops = Engine.colliders.Where(c => Math.Abs(origin.x - c.position.x) <= c.size.x / 2 && Math.Abs(origin.z - c.position.z) <= c.size.z / 2)
				.Select(c => c.position.y + c.size.y / 2).Where(top => top <= origin.y).ToList();
			hitInfo = new RaycastHit { point = new Vector3(origin.x, tops.DefaultIfEmpty().Max(), origin.z) };
			return tops.Count > 0;
		}
	}

	// No sound device: playing prints the source's name.
	public class AudioSource : Behaviour
	{
		public void Play() => Console.WriteLine("sound " + name);
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Any object with a Camera counts here, enabled or not and whatever its tag. Unity instead
		/// returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;

		public Vector2 GetTextureOffset(string propertyName) => offsets.GetValueOrDefault(propertyName);
	}

	// The host's side: the level builders by name, and one frame at a time.
	public static class Engine
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static bool quit;

		internal static List<GameObject> scene = new List<GameObject>();

		static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

		public static IEnumerable<GameObject> objects => scene.Where(g => !g.destroyed);

		internal static List<Collider> colliders => objects.SelectMany(g => g.GetComponents<Collider>()).ToList();

		// Keeps a prefab, what Instantiate copies, out of the running scene.
		public static void Prefab(GameObject prefab)
		{
			scene.Remove(prefab);
			foreach (Transform child in prefab.transform)
			{
				Prefab(child.gameObject);
			}
		}

		public static void Load(string name)
		{
			Console.WriteLine("load " + name);
			scene.Clear();
			touching.Clear();
			Application.loadedLevelName = name;
			if (levels.TryGetValue(name, out var build))
			{
				build();
			}
			else
			{
				Console.WriteLine("level " + name + " has no builder");
			}
		}

		public static void Step(float deltaTime, params KeyCode[] keys)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.down = keys;
			foreach (var behaviour in objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
			{
				if (behaviour.gameObject.destroyed)
				{
					continue;
				}
				// Start runs even for a disabled behaviour, unlike Unity, which calls Start only
				// once the script is enabled.
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
				if (behaviour.enabled)
				{
					Call(behaviour, "Update");
				}
			}
			foreach (var body in objects.SelectMany(g => g.GetComponents<Rigidbody>()))
			{
				body.transform.position += body.velocity * deltaTime;
			}
			var all = colliders;
			var now = all.SelectMany((a, i) => all.Skip(i + 1).Where(b => (a.isTrigger || b.isTrigger) && a.Overlaps(b)).Select(b => (a, b))).ToList();
			foreach (var (a, b) in now.Except(touching))
			{
				if (!a.gameObject.destroyed && !b.gameObject.destroyed)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
			}
			touching = now;
			foreach (var gone in scene.Where(g => g.destroyed).ToList())
			{
				gone.transform.parent?.children.Remove(gone.transform);
				scene.Remove(gone);
			}
			if (Application.pending != null)
			{
				var level = Application.pending;
				Application.pending = null;
				Load(level);
			}
		}

		static void Call(MonoBehaviour behaviour, string methodName) => behaviour.GetType().GetMethod(methodName)?.Invoke(behaviour, null);
	}
}
