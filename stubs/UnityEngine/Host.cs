// Stand-in for the Unity engine (a host that is not rebuilt): the player loop and the small host API
// that the start and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Each frame advances game time by this fixed step however long it takes to run, so Run(1)
		/// runs 30 frames; Unity measures real time between frames.
		/// </summary>
		public const float FrameTime = 1 / 30f;
		/// <summary>What the last frame showed: "label: ", "button: ", "texture: " and "text: " lines.</summary>
		public static readonly List<string> screen = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> sounds = new List<string>();
		public static bool quit;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<string, int> levelNames = new Dictionary<string, int>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static List<Component> building;
		static int pendingLevel = -1;
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, int> buttonCounts = new Dictionary<string, int>();
		static string click;
		static int clickOrdinal;
		static bool clicked;

		public static void RegisterLevel(int index, string name, Action build)
		{
			levels[index] = build;
			levelNames[name] = index;
		}
		public static void RegisterResource(string name, Object prefab) { resources[name] = prefab; }
		/// <summary>A GameObject outside the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		/// <summary>Destroys everything, kept objects too, and clears the host's records.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) DestroyNow(go);
			scene.Clear(); doomed.Clear(); invokes.Clear(); resources.Clear();
			screen.Clear(); errors.Clear(); openedUrls.Clear(); sounds.Clear();
			quit = false; pendingLevel = -1; click = null;
			Input.Clear();
			Time.Reset();
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		public static void LoadLevel(int index)
		{
			foreach (GameObject go in scene.ToArray())
				if (Root(go).keep == false) DestroyNow(go);
			Application.loadedLevel = index;
			Time.timeSinceLevelLoad = 0;
			building = new List<Component>();
			try { levels[index](); }
			finally
			{
				List<Component> made = building;
				building = null;
				foreach (Component c in made) Awake(c);
			}
		}
		internal static void RequestLevel(string name) { pendingLevel = levelNames[name]; }
		internal static void RequestLevel(int index) { pendingLevel = index; }

		public static void Run(float seconds)
		{
			for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i > 0 && !quit; i--) Frame();
		}

		/// <summary>Queues a click on the button with this text or texture name (ordinal counts repeats) and runs a frame.</summary>
		public static bool Click(string name, int ordinal = 0)
		{
			click = name;
			clickOrdinal = ordinal;
			clicked = false;
			Frame();
			click = null;
			return clicked;
		}
		public static void Press(KeyCode key) { Input.press.Add(key); }
		public static void Hold(KeyCode key) { Input.hold.Add(key); }
		public static void Release(KeyCode key) { Input.release.Add(key); }
		public static void SendPause(bool pause) { Broadcast("OnApplicationPause", pause); }
		public static void SendFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		static void Broadcast(string method, object arg)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, method, arg, false);
		}

		public static void Frame()
		{
			Time.Advance(FrameTime);
			Input.Advance();
			List<MonoBehaviour> all;
			do
			{
				all = Behaviours().Where(b => !b.started).ToList();
				foreach (MonoBehaviour b in all)
					if (b && !b.started)
					{
						b.started = true;
						Call(b, "Start", null, false);
					}
			} while (all.Count > 0);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "Update", null, false);
			RunInvokes();
			Resume(r => !(r.wait is WaitForEndOfFrame));
			foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate", null, false);
			// Every active renderer gets OnBecameVisible once, in the first frame it is found
			// active, with no camera involved, and OnBecameInvisible is never sent; Unity sends
			// these as cameras start and stop seeing it.
			foreach (Renderer r in Active().OfType<Renderer>().ToList())
				if (!r.seen)
				{
					r.seen = true;
					r.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
				}
			screen.Clear();
			buttonCounts.Clear();
			// OnGUI runs once a frame here, and a queued click is matched in that single pass;
			// Unity calls OnGUI several times a frame, once per GUI event such as layout and
			// repaint.
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI", null, false);
			foreach (GUIText t in Active().OfType<GUIText>())
				if (t.enabled) screen.Add("text: " + t.text);
			Resume(r => r.wait is WaitForEndOfFrame);
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= Time.time)
				{
					Object o = doomed[i].Key;
					doomed.RemoveAt(i--);
					DestroyNow(o);
				}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		internal static IEnumerable<GameObject> Live() { return scene.Where(g => !g.destroyed).ToList(); }
		/// <summary>The components of live objects that are active in the hierarchy.</summary>
		static IEnumerable<Component> Active() { return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components); }
		static List<MonoBehaviour> Behaviours() { return Active().OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList(); }
		static GameObject Root(GameObject go)
		{
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			return go;
		}

		internal static void AddToScene(GameObject go)
		{
			go.inScene = true;
			scene.Add(go);
		}
		internal static void Created(Component c)
		{
			if (building != null) building.Add(c);
			else Awake(c);
		}
		static void Awake(Component c)
		{
			// Awake runs here even when the object is inactive in the hierarchy; Unity waits to
			// call Awake until the object is first activated.
			if (c is MonoBehaviour && c)
			{
				Call(c, "Awake", null, false);
				if (c && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null, false);
			}
		}

		#region Messages
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Calls the method of that name, of any access, if the component has it.</summary>
		internal static bool Call(Component c, string name, object arg, bool withArg)
		{
			Dictionary<string, MethodInfo> table;
			if (!methods.TryGetValue(c.GetType(), out table)) methods[c.GetType()] = table = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!table.TryGetValue(name, out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				table[name] = m;
			}
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				errors.Add(c.GetType().Name + "." + name + ": " + inner.GetType().Name + ": " + inner.Message);
				Debug.Log(inner.ToString());
			}
			return true;
		}
		#endregion

		#region Destroy
		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Dispose(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Dispose(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.SetParent(null, false);
			scene.Remove(go);
		}
		static void Dispose(Component c)
		{
			if (c is MonoBehaviour b && b.gameObject.inScene)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null, false);
				Call(b, "OnDestroy", null, false);
				b.routines.Clear();
			}
			c.destroyed = true;
		}
		#endregion

		#region Instantiate
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(src, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach (Object o in map.Values)
				if (o is GameObject) AddToScene((GameObject)o);
			foreach (Object o in map.Values)
				if (o is Component) Created((Component)o);
			return map[original];
		}
		static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.active = src.active;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = dst;
					dst.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in src.transform) Copy(child.gameObject, map).transform.SetParent(dst.transform, false);
			return dst;
		}
		/// <summary>Copies what Unity serializes (public and [SerializeField] fields; all fields of the engine's own
		/// components), pointing references into the copied hierarchy at the copy's parts.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || t.Assembly == typeof(Host).Assembly || f.IsDefined(typeof(SerializeField), false))
						&& !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) r.Add(CopyValue(e, map));
				return r;
			}
			return v;
		}
		#endregion

		#region Invoke and coroutines
		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time, rate;
		}
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (!i.owner) invokes.Remove(i);
				else if (i.time <= Time.time)
				{
					if (i.rate < 0) invokes.Remove(i);
					else i.time += Mathf.Max(i.rate, FrameTime);
					Call(i.owner, i.method, null, false);
				}
			}
		}

		public class Routine : Coroutine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal object wait;
		}
		internal static void Step(Routine r)
		{
			try
			{
				if (r.body.MoveNext()) r.wait = r.body.Current;
				else r.owner.routines.Remove(r);
			}
			catch (Exception e)
			{
				r.owner.routines.Remove(r);
				errors.Add(r.owner.GetType().Name + " coroutine: " + e.GetType().Name + ": " + e.Message);
				Debug.Log(e.ToString());
			}
		}
		static void Resume(Func<Routine, bool> which)
		{
			foreach (MonoBehaviour b in Active().OfType<MonoBehaviour>().ToList())
				foreach (Routine r in b.routines.ToList())
				{
					// Only WaitForEndOfFrame, handled in its own pass, and an unfinished WWW hold
					// a routine back; any other yielded value, a yielded Coroutine too, resumes in
					// the next frame, whereas Unity waits for a yielded coroutine to finish.
					if (!which(r) || !b.routines.Contains(r)) continue;
					WWW w = r.wait as WWW;
					if (w != null && !w.isDone) continue;
					Step(r);
				}
		}
		#endregion

		#region GUI
		internal static void Draw(string kind, object content)
		{
			screen.Add(kind + ": " + Name(content));
		}
		internal static bool Button(object content)
		{
			string name = Name(content);
			Draw("button", content);
			int n;
			buttonCounts.TryGetValue(name, out n);
			buttonCounts[name] = n + 1;
			if (click != null && !clicked && click == name && clickOrdinal == n)
			{
				clicked = true;
				return true;
			}
			return false;
		}
		static string Name(object content)
		{
			Texture t = content as Texture;
			return t != null ? t.name : content as string ?? "";
		}
		#endregion
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
