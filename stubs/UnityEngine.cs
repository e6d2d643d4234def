// Plain stand-in for the Unity engine (a whole engine, not rebuilt here): only the members the game's
// scripts and the example call, each behaving as Unity does where the scripts rely on it, plus Engine,
// the frame loop that the example and the tests drive in Unity's place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool ( Object o ) => !ReferenceEquals(o, null) && !o.destroyed;

		/// <summary>
		/// The object is destroyed at once here, unlike Unity, which destroys it at the end of the
		/// current frame.
		/// </summary>
		public static void Destroy ( Object obj )
		{
			if (!obj)
				return;
			obj.destroyed = true;
			if (obj is Component c)
				c.gameObject.components.Remove(c);
			else if (obj is GameObject g)
			{
				g.components.ForEach(k => k.destroyed = true);
				g.transform.children.ToList().ForEach(t => Destroy(t.gameObject));
				g.transform.parent = null;
				Engine.objects.Remove(g);
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject ( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive ( bool value ) => activeSelf = value;
		public bool CompareTag ( string value ) => tag == value;
		public T GetComponent<T> ( ) where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject Find ( string name ) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

		public T AddComponent<T> ( ) where T : Component, new()
		{
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// With no receiver this stub only prints a line, unlike Unity, whose default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage ( string methodName, object value = null )
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				received |= b.Call(methodName, value);
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public bool CompareTag ( string tag ) => gameObject.CompareTag(tag);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke ( string methodName, float time ) => InvokeRepeating(methodName, time, 0);
		public void CancelInvoke ( string methodName ) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

		public void InvokeRepeating ( string methodName, float time, float repeatRate )
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}

		internal bool Call ( string methodName, object value )
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null)
				return false;
			m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position is a plain field here, so moving a parent leaves its children where they are,
		/// unlike Unity's world-space position.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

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

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;
		public Transform GetChild ( int index ) => children[index];
		public int GetChildCount ( ) => children.Count;
		public void Rotate ( float x, float y, float z ) => rotation = rotation * Quaternion.Euler(x, y, z);

		public void LookAt ( Transform target )
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 ( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator + ( Vector3 a, Vector3 b ) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - ( Vector3 a, Vector3 b ) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * ( Vector3 a, float d ) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString ( ) => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion ( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler ( float x, float y, float z ) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);

		private static Quaternion Turn ( float degrees, float ax, float ay, float az )
		{
			float s = MathF.Sin(degrees * MathF.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360));
		}

		public static Quaternion operator * ( Quaternion a, Quaternion b ) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * ( Quaternion q, Vector3 v )
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}

		public Vector3 eulerAngles => new Vector3(
			Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
			Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

		private static float Degrees ( float radians ) => (radians * 180 / MathF.PI + 360) % 360;
	}

	public static class Mathf
	{
		public static float Lerp ( float a, float b, float t ) => a + (b - a) * Math.Clamp(t, 0f, 1f);
		public static float LerpAngle ( float a, float b, float t ) => a + (((b - a) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0f, 1f);
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves PlayerPrefs to
		/// disk.
		/// </summary>
		private static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt ( string key ) => values.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt ( string key, int value ) => values[key] = value;
	}

	public static class Debug
	{
		public static void Log ( object message ) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static int loadedLevel;
		/// <summary>
		/// Both overloads only record the name for the example to act on, unlike Unity, which loads
		/// the scene.
		/// </summary>
		public static void LoadLevel ( int index ) => Engine.levelToLoad = index.ToString();
		public static void LoadLevel ( string name ) => Engine.levelToLoad = name;
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();
		public static int Range ( int min, int max ) => generator.Next(min, max);
	}

	public class Collider : Component { }
	public class AudioListener : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float suspensionDistance;
		public float rpm => motorTorque / 10; // no physics engine: the wheel turns with its torque
	}

	public class Animation : Component
	{
		/// <summary>
		/// This only logs, unlike Unity, which plays the clip; the tests search the printed line.
		/// </summary>
		public void Play ( string animation ) => Debug.Log("Animation " + name + " plays " + animation);
	}

	public class AudioSource : Component
	{
		public void Play ( ) => Debug.Log("AudioSource " + name + " plays");
	}

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute ( string menuName ) { }
	}

	// The frame loop, in Unity's order: Awake and Start of what is new and active, Update, due Invokes, LateUpdate.
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		public static float time;
		public static string levelToLoad;

		public static void NewScene ( )
		{
			objects.ToList().ForEach(Object.Destroy);
			invokes.Clear();
			levelToLoad = null;
		}

		public static void Run ( float seconds )
		{
			for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
				Frame(0.02f);
		}

		public static void Frame ( float seconds )
		{
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			List<MonoBehaviour> waking = Behaviours().Where(b => !b.started).ToList();
			waking.ForEach(b => { if (b) b.Call("Awake", null); });
			waking.ForEach(b => { if (b) { b.started = true; b.Call("Start", null); } });
			Behaviours().ForEach(b => { if (b && b.started) b.Call("Update", null); });
			foreach (Invocation i in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Contains(i))
					continue;
				if (i.rate > 0 && i.target)
					i.due += i.rate;
				else
					invokes.Remove(i);
				if (i.target)
					i.target.Call(i.method, null);
			}
			Behaviours().ForEach(b => { if (b && b.started) b.Call("LateUpdate", null); });
		}

		private static List<MonoBehaviour> Behaviours ( ) => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}

// Named only in the scripts' using lines.
namespace UnityEngine.Events { public class UnityEvent { } }
namespace UnityEngine.Scripting { public class PreserveAttribute : System.Attribute { } }
namespace UnityEngine.SceneManagement { public class SceneManager { } }
