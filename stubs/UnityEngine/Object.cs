// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): Unity does not run here, so this small engine creates the objects, keeps the scene
// and sends the lifecycle messages the way Unity does. EngineLoop runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		// As in Unity, a destroyed object compares equal to null and converts to false.
		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Destruction takes effect at once and sends only OnDisable in this stub, unlike Unity,
		/// which finishes destroying objects at the end of the frame and then calls OnDestroy on
		/// their behaviours.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
				g.DestroyTree();
			else if (o is Component c && !c.destroyed)
				c.gameObject.RemoveComponent(c);
			else if ((object)o != null)
				o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original);
		}

		/// <summary>
		/// rotation is ignored in this stub, unlike Unity, which gives the copy that rotation as
		/// well as the position.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Clone(original);
			(copy is GameObject g ? g.transform : ((Component)copy).transform).position = position;
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		// Copies the hierarchy with its components and their serialized fields; references to
		// objects inside the copied hierarchy are pointed at the copies.
		static Object Clone(Object original)
		{
			if ((object)original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree(null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c)
					CopyFields(c, (Component)pair.Value, map);
			copy.EnterScene();
			return map[original];
		}

		/// <summary>
		/// Only public or SerializeField fields holding an Object, an Object array, a string, a
		/// value type or null are copied. Lists and other reference values keep the copy's own
		/// initial values, unlike Unity, which also copies serialized lists and Serializable class
		/// fields.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
						continue;
					object value = f.GetValue(from);
					if (value is Object o)
						f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
					else if (value is Object[] array)
					{
						Array copied = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
						for (int i = 0; i < array.Length; i++)
							copied.SetValue((object)array[i] != null && map.TryGetValue(array[i], out Object m) ? m : array[i], i);
						f.SetValue(to, copied);
					}
					else if (value == null || value is string || f.FieldType.IsValueType)
						f.SetValue(to, value);
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		// Every object of the loaded scene; templates loaded from Resources are not in it.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keepOnLoad;
		bool active = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			Attach(new Transform());
			if (inScene)
				scene.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			ActiveMayHaveChanged(was);
		}

		internal void ActiveMayHaveChanged(bool was)
		{
			if (was != activeInHierarchy)
				Propagate(!was);
		}

		// Sends Awake/OnEnable, or OnDisable, down the hierarchy whose active state changed.
		void Propagate(bool nowActive)
		{
			if (!inScene)
				return;
			foreach (Component c in components.ToArray())
			{
				if (destroyed || activeInHierarchy != nowActive)
					return;
				if (nowActive)
					c.Wake();
				else
					c.Sleep();
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.active)
					child.gameObject.Propagate(nowActive);
		}

		// As in Unity, a RectTransform takes the place of the plain Transform.
		void Attach(Component c)
		{
			c.gameObject = this;
			if (c is Transform t)
			{
				if (transform != null)
				{
					t.parentTransform = transform.parentTransform;
					t.children = transform.children;
					foreach (Transform child in t.children)
						child.parentTransform = t;
					if (t.parentTransform != null)
						t.parentTransform.children[t.parentTransform.children.IndexOf(transform)] = t;
					components.Remove(transform);
				}
				transform = t;
				components.Insert(0, t);
			}
			else
				components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (inScene && activeInHierarchy)
				c.Wake();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (inScene && activeInHierarchy)
				c.Sleep();
			c.destroyed = true;
			components.Remove(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			Component[] found = GetComponentsInChildren(typeof(T), false);
			return found.Length > 0 ? (T)(object)found[0] : default(T);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Component[])result;
		}

		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(components.Where(type.IsInstanceOfType));
			foreach (Transform child in transform.children)
				child.gameObject.Collect(type, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name, false);
			copy.active = active;
			map[this] = copy;
			foreach (Component c in components)
				map[c] = c == transform && !(c is RectTransform) ? copy.transform : copy.AddComponent(c.GetType());
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			foreach (Transform child in transform.children)
				child.gameObject.CopyTree(copy.transform, map);
			return copy;
		}

		// Puts a copied hierarchy into the scene and wakes what is active.
		internal void EnterScene()
		{
			foreach (Transform t in GetComponentsInChildren(typeof(Transform), true))
			{
				t.gameObject.inScene = true;
				scene.Add(t.gameObject);
			}
			if (activeInHierarchy)
				Propagate(true);
		}

		internal void DestroyTree()
		{
			if (destroyed)
				return;
			SetActive(false);
			if (transform.parent != null)
				transform.parent.children.Remove(transform);
			transform.parentTransform = null;
			MarkDestroyed();
		}

		void MarkDestroyed()
		{
			destroyed = true;
			scene.Remove(this);
			foreach (Component c in components)
				c.destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		internal virtual void Wake() { }

		internal virtual void Sleep() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awoken, isOn, started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (gameObject.inScene && gameObject.activeInHierarchy)
				{
					if (value)
						Wake();
					else
						Sleep();
				}
			}
		}

		internal override void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (!destroyed && !isOn && m_Enabled && gameObject.activeInHierarchy)
			{
				isOn = true;
				Send("OnEnable");
			}
		}

		internal override void Sleep()
		{
			if (isOn)
			{
				isOn = false;
				Send("OnDisable");
			}
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int arguments)
		{
			if (methods.TryGetValue((type, name, arguments), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
			return methods[(type, name, arguments)] = found;
		}

		// Calls a message by name, private or not, as Unity does; an exception is logged and the
		// engine goes on.
		internal object Send(string message, params object[] arguments)
		{
			MethodInfo m = FindMethod(GetType(), message, arguments.Length);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(this, arguments);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("Exception in " + GetType().Name + "." + message + ": " + e.InnerException);
				return null;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartRoutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)FindMethod(GetType(), methodName, 0).Invoke(this, null));
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.Schedule(this, methodName, time);
		}
	}

	public class Coroutine { }

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// worldPositionStays is ignored and position is left as it was, unlike Unity, which with
		/// true adjusts the local position, rotation and scale to keep the world ones.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			gameObject.ActiveMayHaveChanged(was);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}
