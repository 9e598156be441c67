// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects, components, the
// scene lifecycle, coroutines, Invoke, level loading and the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Alive() {
			return !destroyed;
		}

		/// <summary>
		/// False once destroyed, as in Unity.
		/// </summary>
		public static implicit operator bool(Object o) {
			return o != null && o.Alive();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone((GameObject)original, position, rotation);
		}

		/// <summary>
		/// Destroys the object at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.pendingDestroy.Add(Engine.OwnerOf(obj));
		}

		public static void DestroyImmediate(Object obj) {
			Engine.DestroyNow(Engine.OwnerOf(obj));
		}

		public static void DontDestroyOnLoad(Object target) {
			Transform t = Engine.OwnerOf(target).transform;
			while (t.parent) {
				t = t.parent;
			}
			t.gameObject.kept = true;
		}

		public override string ToString() {
			return name;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool live;
		internal bool kept;

		public Transform transform { get; private set; }

		/// <summary>
		/// Listing RectTransform among the components makes a UI object, as in Unity.
		/// </summary>
		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			foreach (Type type in components.Where(t => t != typeof(RectTransform))) {
				Add((Component)Activator.CreateInstance(type));
			}
			Engine.objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			ChangeActivity(() => active = value);
		}

		/// <summary>
		/// Runs the change, then wakes or disables each object below whose activity it changed.
		/// </summary>
		internal void ChangeActivity(Action change) {
			List<GameObject> nodes = Engine.Subtree(this).ToList();
			List<bool> before = nodes.Select(n => n.activeInHierarchy).ToList();
			change();
			for (int i = 0; i < nodes.Count; i++) {
				bool after = nodes[i].activeInHierarchy;
				if (!nodes[i].live || nodes[i].destroyed || after == before[i]) {
					continue;
				}
				if (after) {
					Engine.Enable(nodes[i]);
				} else {
					Engine.Disable(nodes[i]);
				}
			}
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : class {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		internal Component Add(Component component) {
			component.gameObject = this;
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null) {
				// The inspector never leaves a serialized string null.
				foreach (FieldInfo field in component.GetType().GetFields().Where(f => f.FieldType == typeof(string) && !f.IsDefined(typeof(NonSerializedAttribute)) && f.GetValue(component) == null)) {
					field.SetValue(component, string.Empty);
				}
			}
			components.Add(component);
			if (script != null && live && activeInHierarchy) {
				Engine.Wake(script);
			}
			return component;
		}

		/// <summary>
		/// Calls the method, public or private, on each script of this object while it is active.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			int receivers = 0;
			if (activeInHierarchy && !destroyed) {
				foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
					MethodInfo method = Engine.Receiver(script.GetType(), methodName, value != null);
					if (method != null) {
						receivers++;
						object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
						Engine.Call(script, method, args);
					}
				}
			}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			// Only an exact object name matches here, unlike Unity's Find, which also accepts a
			// path with '/' separators.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.live && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws for a
			// tag that is not defined.
			return Engine.objects.Where(o => o.tag == tag && o.live && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal override bool Alive() {
			return gameObject != null && !gameObject.destroyed;
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting enabled to false only changes the field in this stub: Update and the other
		/// callbacks keep running and no OnDisable is sent, unlike Unity, which stops them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal bool running;

		/// <summary>
		/// Runs the named method as a coroutine: to its first yield at once, the rest in later frames.
		/// </summary>
		public void StartCoroutine(string methodName, object value = null) {
			MethodInfo method = Engine.Receiver(GetType(), methodName, value != null);
			object routine = Engine.Call(this, method, method.GetParameters().Length == 0 ? null : new object[] { value });
			Engine.StartRoutine(this, (IEnumerator)routine, methodName);
		}

		/// <summary>
		/// Stops every coroutine that StartCoroutine started on this script under methodName.
		/// </summary>
		public void StopCoroutine(string methodName) {
			Engine.StopRoutines(this, methodName);
		}

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	/// <summary>
	/// What a host uses to load scenes and run frames; the scene builders fill Scenes.
	/// </summary>
	public static class Engine {
		public const float FrameSeconds = 0.02f;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		static int frame;

		internal class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float at;
			public int frame;
		}

		/// <summary>
		/// Forgets every object, timer, key, preference and ad set-up.
		/// </summary>
		public static void Reset() {
			foreach (GameObject o in objects) {
				o.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			Errors.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			AudioListener.pause = false;
			Application.loadedLevelName = null;
			UnityEngine.Advertisements.Advertisement.Reset();
			ChartboostSDK.Chartboost.Reset();
			AdColony.Reset();
		}

		/// <summary>
		/// Builds an object outside the scene that gets no callbacks, to be instantiated.
		/// </summary>
		public static GameObject Prefab(GameObject root) {
			foreach (GameObject o in Subtree(root)) {
				objects.Remove(o);
			}
			return root;
		}

		public static GameObject FindAny(string name) {
			return objects.FirstOrDefault(o => o.name == name && o.live);
		}

		public static IEnumerable<GameObject> Roots() {
			return objects.Where(o => o.live && !o.transform.parent).ToList();
		}

		public static void Frame() {
			frame++;
			Time.Advance(FrameSeconds);
			Input.BeginFrame();
			foreach (MonoBehaviour script in Running()) {
				if (!script.started && script.running) {
					script.started = true;
					IEnumerator body = Call(script, Method(script.GetType(), "Start"), null) as IEnumerator;
					if (body != null) {
						StartRoutine(script, body);
					}
				}
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it as many
			// times as the fixed timestep fits into the frame's time.
			Phase("FixedUpdate");
			Phase("Update");
			foreach (Invocation due in invokes.Where(i => i.at <= Time.time + 0.0001f).ToList()) {
				invokes.Remove(due);
				if (due.owner) {
					Call(due.owner, Method(due.owner.GetType(), due.method), null);
				}
			}
			foreach (Routine routine in routines.Where(r => r.frame < frame && r.at <= Time.time + 0.0001f).ToList()) {
				if (routines.Contains(routine)) {
					Step(routine);
				}
			}
			Phase("LateUpdate");
			foreach (GameObject o in pendingDestroy.ToList()) {
				DestroyNow(o);
			}
			pendingDestroy.Clear();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		/// <summary>
		/// Destroys every object not kept, builds the scene and wakes its active objects.
		/// </summary>
		public static void Load(string level) {
			foreach (GameObject root in Roots().Where(o => !o.kept)) {
				DestroyNow(root);
			}
			Application.loadedLevelName = level;
			Time.timeSinceLevelLoad = 0;
			Scenes[level]();
			WakeNew();
		}

		static void WakeNew() {
			List<GameObject> fresh = objects.Where(o => !o.live).ToList();
			foreach (GameObject o in fresh) {
				o.live = true;
			}
			foreach (GameObject o in fresh.Where(o => !o.destroyed && o.activeInHierarchy)) {
				Enable(o);
			}
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform))) {
				// Only public fields are copied to the clone, so private fields keep their
				// defaults, unlike Unity's Instantiate, which also copies private fields marked
				// SerializeField.
				foreach (FieldInfo field in pair.Key.GetType().GetFields().Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)) {
					object value = field.GetValue(pair.Key);
					Object inside = value as Object;
					field.SetValue(pair.Value, inside != null && copies.ContainsKey(inside) ? copies[inside] : value);
				}
			}
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			WakeNew();
			return clone;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform))) {
				Component made = (Component)Activator.CreateInstance(component.GetType());
				made.gameObject = copy;
				copy.components.Add(made);
				copies[component] = made;
			}
			foreach (Transform child in original.transform) {
				Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		internal static void DestroyNow(GameObject target) {
			if (target.destroyed) {
				return;
			}
			List<GameObject> nodes = Subtree(target).ToList();
			foreach (GameObject o in nodes.Where(n => n.live && n.activeInHierarchy)) {
				Disable(o);
			}
			foreach (GameObject o in nodes) {
				o.destroyed = true;
				objects.Remove(o);
			}
			if (target.transform.parent) {
				target.transform.parent.children.Remove(target.transform);
			}
			invokes.RemoveAll(i => !i.owner);
		}

		internal static GameObject OwnerOf(Object obj) {
			Component component = obj as Component;
			return component != null ? component.gameObject : (GameObject)obj;
		}

		internal static IEnumerable<GameObject> Subtree(GameObject root) {
			yield return root;
			foreach (Transform child in root.transform) {
				foreach (GameObject o in Subtree(child.gameObject)) {
					yield return o;
				}
			}
		}

		internal static void Enable(GameObject o) {
			foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList()) {
				if (o.destroyed || !o.activeInHierarchy) {
					return;
				}
				Wake(script);
			}
		}

		internal static void Wake(MonoBehaviour script) {
			if (!script.awoken) {
				script.awoken = true;
				Call(script, Method(script.GetType(), "Awake"), null);
			}
			if (script.gameObject.destroyed || !script.gameObject.activeInHierarchy) {
				return;
			}
			script.running = true;
			Call(script, Method(script.GetType(), "OnEnable"), null);
		}

		internal static void Disable(GameObject o) {
			foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().Where(s => s.running)) {
				script.running = false;
				routines.RemoveAll(r => r.owner == script);
				Call(script, Method(script.GetType(), "OnDisable"), null);
			}
		}

		static List<MonoBehaviour> Running() {
			return objects.Where(o => o.live && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.running).ToList();
		}

		static void Phase(string callback) {
			foreach (MonoBehaviour script in Running()) {
				if (script.started && script.running) {
					Call(script, Method(script.GetType(), callback), null);
				}
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name = null) {
			Step(new Routine { owner = owner, name = name, body = body });
		}

		internal static void StopRoutines(MonoBehaviour owner, string name) {
			routines.RemoveAll(r => r.owner == owner && r.name == name);
		}

		static void Step(Routine routine) {
			routines.Remove(routine);
			try {
				if (!routine.body.MoveNext()) {
					return;
				}
			} catch (Exception e) {
				Debug.LogException(e);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, an IEnumerator included, just resumes
			// the routine on the next frame, unlike Unity, which runs a yielded IEnumerator as a
			// nested coroutine and waits for it to finish.
			routine.at = wait != null ? Time.time + wait.seconds : 0;
			routine.frame = frame;
			if (routine.owner.running) {
				routines.Add(routine);
			}
		}

		/// <summary>
		/// An exception in a callback is logged and the frame goes on, as in Unity.
		/// </summary>
		internal static object Call(MonoBehaviour script, MethodInfo method, object[] args) {
			if (method == null) {
				return null;
			}
			try {
				return method.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>
		/// The method a message reaches: with an argument, the overload that takes one.
		/// </summary>
		internal static MethodInfo Receiver(Type type, string name, bool withArgument) {
			MethodInfo method = Method(type, name);
			if (method != null && withArgument && method.GetParameters().Length == 0) {
				MethodInfo one = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 1);
				return one ?? method;
			}
			return method;
		}
	}
}
