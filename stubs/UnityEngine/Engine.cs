// Stand-in for the Unity engine's player loop. Engine is not in the real engine's API: it is the host's handle
// (the example and the tests) to build scenes, make prefabs and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> SceneBuilder;

		internal static readonly List<GameObject> world = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static double now;
		internal static string pendingScene;

		internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

		/// <summary>An asset object, as a prefab file holds it: never awake, updated, found or hit; only cloned.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		public static void Load(string scene)
		{
			foreach (GameObject g in world.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(g);
			pendingScene = null;
			Application.loadedLevelName = scene;
			if (SceneBuilder != null) SceneBuilder(scene);
			// What the new scene destroyed in Awake goes before its first frame, so it gets no Start.
			KillDue();
		}

		public static void Reset()
		{
			foreach (GameObject g in world.Where(g => g.transform.parent == null).ToList()) Kill(g);
			world.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear();
			Physics.Reset();
			Input.Clear();
			now = 0; Time.frameCount = 0; pendingScene = null;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int n = 0; n < frames; n++) Frame();
		}

		public static void Frame()
		{
			now += Time.deltaTime;
			Time.frameCount++;
			foreach (Behaviour b in Behaviours().ToList())
				if (!b.started && b.enabledFlag && b.go.activeInHierarchy && !b.destroyed) { b.started = true; Send(b, "Start"); }
			Physics.Step();
			Physics.Mouse();
			foreach (Behaviour b in Behaviours().ToList())
				if (b.started && b.enabledFlag && b.go.activeInHierarchy && !b.destroyed) Send(b, "Update");
			RunInvokes();
			RunRoutines(false);
			foreach (Behaviour b in Behaviours().ToList())
				if (b.started && b.enabledFlag && b.go.activeInHierarchy && !b.destroyed) Send(b, "LateUpdate");
			RunRoutines(true);
			KillDue();
			Input.EndFrame();
			if (pendingScene != null) Load(pendingScene);
		}

		internal static IEnumerable<GameObject> LiveObjects() { return world.Where(g => g.activeInHierarchy); }
		internal static IEnumerable<Object> Live(Type type)
		{
			if (type == typeof(GameObject)) return LiveObjects();
			return LiveObjects().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}
		static IEnumerable<Behaviour> Behaviours() { return world.SelectMany(g => g.components).OfType<Behaviour>(); }

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo Method(Type type, string name, int args)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name, args), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(type, name, args)] = m;
		}

		internal static void Send(Component c, string message, object arg = null)
		{
			MethodInfo m = Method(c.GetType(), message, arg == null ? 0 : 1);
			if (m == null || (arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) return;
			try
			{
				object result = m.Invoke(c, arg == null ? null : new[] { arg });
				if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Fail(ex.InnerException); }
		}

		internal static void SendAll(GameObject g, string message, object arg)
		{
			if (!g.destroyed && g.activeInHierarchy)
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Send(mb, message, arg);
		}

		static void Fail(Exception ex) { Debug.LogException(ex); }

		internal static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Send(c, "Awake");
			if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			foreach (GameObject s in g.transform.Subtree().ToList())
			{
				if (s.asset || (s != g && !s.active)) continue;
				foreach (Component c in s.components.ToList())
				{
					if (nowActive) { if (!c.awoken) Awaken(c); else if (c is Behaviour b && b.enabledFlag) Send(c, "OnEnable"); }
					else
					{
						if (c is Behaviour b && b.enabledFlag && c.awoken) Send(c, "OnDisable");
						StopCoroutines(c as MonoBehaviour, r => true);
					}
				}
			}
		}

		// ---- destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
		}

		static void KillDue()
		{
			foreach (var d in doomed.Where(d => d.Value <= now + 1e-4).ToList()) { doomed.Remove(d); Kill(d.Key); }
		}

		static void Kill(Object obj)
		{
			if (!obj) return;
			if (obj is Component comp && !(comp is Transform))
			{
				Bury(comp);
				comp.go.components.Remove(comp);
				return;
			}
			// A Transform falls through to here, so its whole game object is destroyed, unlike
			// Unity, which refuses to destroy a Transform and logs an error.
			GameObject root = obj as GameObject ?? ((Component)obj).gameObject;
			bool wasActive = root.activeInHierarchy;
			List<GameObject> all = root.transform.Subtree().ToList();
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToList())
				{
					if (wasActive && g.activeInHierarchy && c is Behaviour b && b.enabledFlag && c.awoken) Send(c, "OnDisable");
				}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToList()) Bury(c);
				g.destroyed = true;
				world.Remove(g);
			}
			if (root.transform.parentTransform != null) root.transform.parentTransform.children.Remove(root.transform);
		}

		static void Bury(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken && !(c is Transform)) Send(c, "OnDestroy");
			c.destroyed = true;
			StopCoroutines(c as MonoBehaviour, r => true);
			invokes.RemoveAll(i => i.owner == (object)c);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, name = name, routine = routine };
			routines.Add(r);
			Advance(r);
			return r;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Routine, bool> which)
		{
			if ((object)owner == null) return;
			foreach (Routine r in routines.Where(r => r.owner == (object)owner && which(r)).ToList()) { r.done = true; routines.Remove(r); }
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.done) continue;
				if (endOfFrame ? r.endOfFrame : (!r.endOfFrame && r.wakeAt <= now + 1e-4 && r.startFrame < Time.frameCount))
					Advance(r);
			}
		}

		static void Advance(Routine r)
		{
			r.endOfFrame = false; r.wakeAt = 0; r.startFrame = Time.frameCount;
			bool more;
			try { more = r.routine.MoveNext(); }
			catch (Exception ex) { Fail(ex); more = false; }
			if (!more) { r.done = true; routines.Remove(r); return; }
			// Any other yielded value, a started Coroutine included, resumes the routine on the
			// next frame, unlike Unity, which waits for a yielded Coroutine to finish.
			if (r.routine.Current is WaitForSeconds w) r.wakeAt = now + w.seconds;
			else if (r.routine.Current is WaitForEndOfFrame) r.endOfFrame = true;
		}

		internal class Routine : Coroutine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator routine;
			public double wakeAt;
			public bool endOfFrame;
			public int startFrame;
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				for (int n = 0; n < 1000 && invokes.Contains(i) && i.at <= now + 1e-4 && !i.owner.destroyed; n++)
				{
					if (!i.owner.go.activeInHierarchy) break;
					if (i.rate < 0) invokes.Remove(i); else i.at += i.rate;
					MethodInfo m = Method(i.owner.GetType(), i.method, 0);
					if (m == null) { Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); break; }
					Send(i.owner, i.method);
				}
				if (i.owner.destroyed) invokes.Remove(i);
			}
		}

		// ---- serialization: what the engine's serializer does on AddComponent and Instantiate ----
		internal static void Serialize(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			// Every field declared on the game's own component classes is copied, including
			// private and non-serialized ones and dictionaries, and references into the copied
			// tree are mapped to their copies; Unity's Instantiate copies only serialized fields
			// and leaves the others at their initial values.
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); !engineBases.Contains(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
			foreach (GameObject g in copy.transform.Subtree().ToList())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Awaken(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go = g;
				if (c is Behaviour b) ((Behaviour)k).enabledFlag = b.enabledFlag;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a)
			{
				Array b = (Array)a.Clone();
				for (int n = 0; n < b.Length; n++) b.SetValue(Copy(a.GetValue(n), map), n);
				return b;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			if (value is IDictionary dict && value.GetType().IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in dict) copy[e.Key] = Copy(e.Value, map);
				return copy;
			}
			return value;
		}
	}

	public class Coroutine : YieldInstruction { internal bool done; }
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
