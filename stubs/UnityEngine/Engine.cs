// Stand-in for the engine's player loop (frames, messages, Instantiate, Destroy, blank prefabs), only what this project needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Runs the engine's part: steps frames at 1/40 s times Time.timeScale and calls the
	/// project's messages in the engine's order.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 40f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Object>> destroyQueue = new List<KeyValuePair<double, Object>>();
		static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static int phase;
		static bool building;

		#region Frames
		/// <summary>Steps the given number of frames.</summary>
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			Time.Advance();
			Input.NextFrame();
			SceneManager.ApplyPending();
			Animator.DeliverPending();
			foreach (MonoBehaviour b in Behaviours.ToArray()) if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
			if (Time.timeScale > 0f)
			{
				// As in the engine, fixed steps follow game time: none while it stands still.
				Message("FixedUpdate");
				Physics.SimulateFrame();
			}
			Message("Update");
			foreach (var inv in invokes.ToArray())
			{
				if (inv.Item1.destroyed) invokes.Remove(inv);
				else if (inv.Item3 <= Time.timeD + 1e-6) { invokes.Remove(inv); Call(inv.Item1, inv.Item2); }
			}
			RunCoroutines(false);
			Message("LateUpdate");
			RunCoroutines(true);
			foreach (var d in destroyQueue.ToArray())
				if (d.Key <= Time.timeD + 1e-6) { destroyQueue.Remove(d); DestroyNow(d.Value); }
		}

		static void Message(string name) { foreach (MonoBehaviour b in Behaviours.ToArray()) if (b.live && b.started) Call(b, name); }

		/// <summary>Sends OnApplicationPause(pause) to every behaviour, as when the app goes to or leaves the background.</summary>
		public static void Pause(bool pause) { foreach (MonoBehaviour b in Behaviours.ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationPause", pause); }

		/// <summary>Sends OnApplicationQuit to every behaviour.</summary>
		public static void Quit() { foreach (MonoBehaviour b in Behaviours.ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationQuit"); }

		/// <summary>Calls the message on every enabled behaviour of the object.</summary>
		public static void SendMessage(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.live) Call(b, method, args);
			}
		}
		#endregion

		#region Messages
		/// <summary>
		/// Calls the most-derived method of that name (private included) whose parameters fit the
		/// arguments, or that takes none; does nothing when there is none. Exceptions are logged.
		/// </summary>
		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), name, args);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static MethodInfo Find(Type type, string name, object[] args)
		{
			string key = args.Length == 0 ? name : name + ":" + string.Join(",", args.Select(a => a == null ? "null" : a.GetType().Name));
			MethodInfo found;
			if (methods.TryGetValue(Tuple.Create(type, key), out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				MethodInfo[] declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).ToArray();
				found = declared.FirstOrDefault(m => Fits(m.GetParameters(), args)) ?? declared.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return methods[Tuple.Create(type, key)] = found;
		}

		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
				if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
			return true;
		}

		/// <summary>Brings the behaviours of the object and its children up to date with their active and enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void Refresh(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || building) return;
			bool active = !b.destroyed && b.go.inScene && b.go.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool live = active && b.on && !b.destroyed;
			if (live != b.live)
			{
				b.live = live;
				Call(b, live ? "OnEnable" : "OnDisable");
			}
			if (!active) StopCoroutines(b, co => true);
		}
		#endregion

		#region Invoke and coroutines
		internal static void Invoke(MonoBehaviour b, string name, float time)
		{
			invokes.Add(Tuple.Create(b, name, Time.timeD + time));
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			invokes.RemoveAll(inv => inv.Item1 == (object)b && inv.Item2 == name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.go.inScene || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && match(co)) co.done = true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				try
				{
					if (!co.routine.MoveNext()) { Finish(co); return; }
				}
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				object y = co.routine.Current;
				if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y, null);
				if (y is Coroutine || y is WaitUntil)
					if (!((YieldInstruction)y).keepWaiting) continue;
				co.wait = y;
				co.waitFrame = Time.frameCount;
				co.waitPhase = phase;
				if (y is WaitForSeconds) co.resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		/// <summary>Ends a coroutine; one that waits for it goes on at once.</summary>
		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine waiting in coroutines.ToArray())
				if (waiting.wait == co && !waiting.done && !waiting.owner.destroyed) Advance(waiting);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			phase++;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed) continue;
				object w = co.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame && co.waitPhase < phase;
				else if (endOfFrame || co.waitFrame >= Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = co.resumeAt <= Time.timeD + 1e-6;
				else if (w is YieldInstruction)
				{
					try { ready = !((YieldInstruction)w).keepWaiting; }
					catch (Exception e) { Debug.LogException(e); co.done = true; ready = false; }
				}
				else ready = true;
				if (ready) Advance(co);
			}
			coroutines.RemoveAll(co => co.done || co.owner.destroyed);
		}
		#endregion

		#region Destroy
		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) destroyQueue.Add(new KeyValuePair<double, Object>(Time.timeD + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
			if (go == null)
			{
				MonoBehaviour b = obj as MonoBehaviour;
				Component c = obj as Component;
				if (b != null) Ending(b);
				obj.destroyed = true;
				if (c != null) c.go.components.Remove(c);
				if (b != null) Behaviours.Remove(b);
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Gather(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).live) { ((MonoBehaviour)c).live = false; Call((MonoBehaviour)c, "OnDisable"); }
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) Ending((MonoBehaviour)c);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour) Behaviours.Remove((MonoBehaviour)c); }
				Objects.Remove(g);
			}
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			go.transform.parentTransform = null;
		}

		static void Ending(MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (b.live) { b.live = false; Call(b, "OnDisable"); }
			if (b.awoken) Call(b, "OnDestroy");
			StopCoroutines(b, co => true);
		}

		static void Gather(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) Gather(child.gameObject, tree);
		}

		/// <summary>
		/// Runs a scene builder; as when the engine loads a scene, the objects it creates are all in
		/// place (with their Inspector values) before the first Awake, then wake in creation order.
		/// </summary>
		internal static void BuildScene(Action builder)
		{
			building = true;
			try { builder(); }
			finally { building = false; }
			foreach (GameObject go in Objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Refresh(go);
		}

		/// <summary>Destroys every root object not kept by DontDestroyOnLoad (a scene change).</summary>
		internal static void ClearScene()
		{
			foreach (GameObject go in Objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
		}
		#endregion

		#region Instantiate
		static readonly BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace, string name = null)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null)
			{
				Object asset = (Object)CopyValue(original, map, true);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject copy = CopyTree(src, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			copy.name = name ?? src.name + "(Clone)";
			bool wasBuilding = building;
			building = true; // placed before it wakes
			if (parent != null) copy.transform.SetParent(parent, worldSpace);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			else if (parent == null) { copy.transform.position = src.transform.position; copy.transform.rotation = src.transform.rotation; }
			building = wasBuilding;
			Refresh(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(src.name, true, src.transform.GetType()) { tag = src.tag, layer = src.layer, active = src.activeSelf };
			Transform s = src.transform, t = copy.transform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			map[src] = copy;
			map[s] = t;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = copy.Attach(c.GetType());
					if (c is Behaviour) ((Behaviour)cc).on = ((Behaviour)c).on;
					map[c] = cc;
				}
			foreach (Transform child in s.children)
			{
				Transform ct = CopyTree(child.gameObject, map).transform;
				ct.parentTransform = t;
				t.children.Add(ct);
			}
			return copy;
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform) || t == typeof(Object) || t == typeof(object);
		}

		static readonly object Keep = new object();

		/// <summary>Copies the fields of the class chain below the engine's own types; a value the serializer would not copy keeps the copy's own.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object value = CopyValue(f.GetValue(src), map, false);
					if (value != Keep) f.SetValue(dst, value);
				}
		}

		/// <summary>
		/// A field value for the copy: objects of the copied hierarchy become their copies; lists,
		/// arrays and the project's [Serializable] classes are copied; other objects (dictionaries,
		/// delegates...) are Keep, as the engine's serializer leaves them to the constructor.
		/// </summary>
		static object CopyValue(object v, Dictionary<object, object> map, bool asset)
		{
			if (v == null || v is string || v is ValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object && !asset) return v;
			Type type = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, c = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = c;
				for (int i = 0; i < a.Length; i++) c.SetValue(Element(a.GetValue(i), map), i);
				return c;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(type);
				map[v] = c;
				foreach (object item in (IList)v) c.Add(Element(item, map));
				return c;
			}
			if (!asset && !(type.IsDefined(typeof(SerializableAttribute), false) && IsProjectType(type))) return Keep;
			object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			map[v] = copy;
			CopyFields(v, copy, map);
			if (asset) ((Object)copy).Renew();
			return copy;
		}

		static object Element(object v, Dictionary<object, object> map)
		{
			object c = CopyValue(v, map, false);
			return c == Keep ? v : c;
		}

		static bool IsProjectType(Type t)
		{
			return t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}
		#endregion

		#region Blank prefabs
		/// <summary>
		/// A template object named name carrying the component, outside every scene (never updated
		/// nor destroyed by a scene change), whose unset serialized fields are filled as the
		/// engine's serializer and a wired prefab would: strings and lists empty, engine components
		/// and GameObjects a blank child, art a blank placeholder, the project's [Serializable]
		/// classes a new instance; references to the project's behaviours stay null.
		/// </summary>
		public static GameObject Blank(Type componentType, string name)
		{
			GameObject go = new GameObject(name, false, typeof(RectTransform));
			if (componentType != typeof(GameObject) && go.GetComponent(componentType) == null) go.AddComponent(componentType);
			foreach (Component c in go.components.ToArray()) Fill(c, c.GetType(), go, 0);
			return go;
		}

		/// <summary>Adds a component to a blank template, filled the same way.</summary>
		internal static Component AddBlank(GameObject template, Type componentType)
		{
			Component c = template.AddComponent(componentType);
			Fill(c, componentType, template, 0);
			return c;
		}

		/// <summary>Instantiates a blank of that component into the active scene, named name; returns the component.</summary>
		public static Component Spawn(Type componentType, string name)
		{
			GameObject go = (GameObject)Clone(Blank(componentType, name), null, null, null, false, name);
			return componentType == typeof(GameObject) ? go.transform : go.GetComponent(componentType);
		}

		/// <summary>Fills an asset's unset serialized fields like a blank prefab's (blank children hang on a hidden holder).</summary>
		internal static void FillAsset(Object asset)
		{
			Fill(asset, asset.GetType(), new GameObject(asset.name, false, typeof(RectTransform)), 0);
		}

		/// <summary>What the engine's serializer gives a new component: its unset strings, arrays and lists empty.</summary>
		internal static void FillPlain(Component component)
		{
			Fill(component, component.GetType(), null, 0);
		}

		static void Fill(object target, Type type, GameObject owner, int depth)
		{
			for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && f.GetValue(target) == null
						&& (owner != null || f.FieldType == typeof(string) || f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
					{
						object value = BlankValue(f.FieldType, f.Name, owner, depth);
						if (value != null) f.SetValue(target, value);
					}
		}

		static object BlankValue(Type ft, string name, GameObject owner, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (ft == typeof(GameObject)) return Child(owner, name, null);
			Assembly engine = typeof(Object).Assembly;
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (typeof(Transform).IsAssignableFrom(ft)) return Child(owner, name, null).transform;
				if (ft.Assembly != engine || IsCoreType(ft)) return null;
				Type concrete = ft.IsAbstract ? engine.GetTypes().Where(x => ft.IsAssignableFrom(x) && !x.IsAbstract).OrderBy(x => x.Name).FirstOrDefault() : ft;
				return concrete == null ? null : Child(owner, name, concrete).GetComponent(concrete);
			}
			if (typeof(Object).IsAssignableFrom(ft))
			{
				if (ft.Assembly != engine || ft.IsAbstract || ft == typeof(ScriptableObject) || ft.GetConstructor(Type.EmptyTypes) == null) return null;
				Object art = (Object)Activator.CreateInstance(ft);
				art.name = name;
				return art;
			}
			if (depth == 0 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && IsProjectType(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
			{
				object value = Activator.CreateInstance(ft);
				Fill(value, ft, owner, depth + 1);
				return value;
			}
			return null;
		}

		static GameObject Child(GameObject owner, string name, Type component)
		{
			GameObject child = new GameObject(name, false, typeof(RectTransform));
			child.transform.parentTransform = owner.transform;
			owner.transform.children.Add(child.transform);
			if (component != null) child.AddComponent(component);
			return child;
		}
		#endregion
	}

	/// <summary>Stand-in for the engine's Time: fixed frames of 1/40 s times timeScale.</summary>
	public static class Time
	{
		internal static double timeD;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)timeD; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * timeScale;
			timeD += deltaTime;
		}
	}
}
