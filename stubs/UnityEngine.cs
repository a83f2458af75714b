// A plain stand-in for the Unity engine, which is not here: only the members that src/ calls,
// plus what the start needs to play the engine's part. Not the engine.
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null tests false here, whereas in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object obj) {
			return obj != null;
		}

		// Takes a GameObject out of the scene, so Find no longer sees it.
		public static void Destroy(Object obj) {
			// Acts at once and only on a GameObject, ignoring a component, whereas Unity destroys
			// either kind after the current Update loop.
			GameObject.scene.Remove(obj as GameObject);
		}

		// The stand-in never unloads a scene.
		public static void DontDestroyOnLoad(Object obj) {
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		private List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		// The newest object of that name, since the stand-in keeps every scene's objects.
		public static GameObject Find(string name) {
			return scene.FindLast(obj => obj.name == name);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Call(component, "Awake", null);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(typeof(T).IsInstanceOfType);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component component in components.ToArray()) {
				received |= Call(component, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				System.Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		static bool Call(Component component, string methodName, object value) {
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method == null) {
				return false;
			}
			method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 lossyScale = new Vector3(1f, 1f, 1f);

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class MonoBehaviour : Component {
		// Runs the routine through at once: the stand-in does not wait.
		public void StartCoroutine(IEnumerator routine) {
			while (routine.MoveNext()) {
			}
		}
	}

	public class Renderer : Component {
		/// <summary>
		/// A bool defaults to false, so a Renderer added here starts disabled, whereas Unity starts
		/// it enabled.
		/// </summary>
		public bool enabled;
	}

	public class Camera : Component {
		// No projection: a screen point is the world point.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector3 position;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public class WaitForSeconds {
		public WaitForSeconds(float seconds) {
		}
	}

	// The host sets these for a frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool mouseButtonDown, mouseButtonUp;
		public static Vector3 mousePosition;

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		/// <summary>
		/// The button number is ignored, so every button reports the same flag, whereas Unity
		/// reports each button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) {
			return mouseButtonDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return mouseButtonUp;
		}
	}

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel;
		public static string loadedLevelName;

		/// <summary>
		/// Only records the name or index, whereas Unity also loads the scene and destroys objects
		/// not kept by DontDestroyOnLoad.
		/// </summary>
		public static void LoadLevel(int index) {
			loadedLevel = index;
			System.Console.WriteLine("LoadLevel " + index);
		}

		public static void LoadLevel(string name) {
			loadedLevelName = name;
			System.Console.WriteLine("LoadLevel " + name);
		}
	}

	public static class PlayerPrefs {
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		/// <summary>
		/// Values stay in memory for this process only, whereas Unity keeps them between runs.
		/// </summary>
		public static int GetInt(string key) {
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
	}

	// Posts the form for real (HttpClient follows http_proxy) and waits for the answer.
	public class WWW : System.IDisposable {
		public string text, error;

		public WWW(string url, WWWForm form) {
			try {
				using (HttpClient client = new HttpClient()) {
					text = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result.Content.ReadAsStringAsync().Result;
				}
			} catch (System.Exception e) {
				error = e.Message;
			}
		}

		// Nothing is held: the post ends in the constructor.
		public void Dispose() {
		}
	}
}
