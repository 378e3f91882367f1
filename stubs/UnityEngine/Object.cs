// Stand-in for the game engine (Unity 3 API), not the engine itself: objects, components and
// transforms, with Unity 3's per-object `active` flag. Only what the scripts in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			Engine.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Compares references only, so a destroyed object does not equal null through Equals,
		/// unlike Unity, whose Equals follows the same rule as ==.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get; private set; }

		bool isActive = true;

		/// <summary>
		/// The object's own flag: its components run while it is set, whatever the parents. A change
		/// calls OnEnable or OnDisable on its enabled behaviours.
		/// </summary>
		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value)
				{
					return;
				}
				isActive = value;
				foreach (Behaviour behaviour in GetComponents(typeof(Behaviour)))
				{
					if (behaviour.enabled)
						Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Engine.TypeByName(className));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public Component GetComponent(string type)
		{
			return GetComponent(Engine.TypeByName(type));
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		/// <summary>Its own and its descendants' components, on the objects that are active.</summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		}

		void Collect(Type type, List<Component> found)
		{
			if (active)
			{
				found.AddRange(components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed));
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Collect(type, found);
			}
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, new object[] { value });
		}

		// Calls the method on every script of this object, private ones too; the value is
		// converted to the parameter's type and left out for a method that takes none.
		void Send(string methodName, object[] args)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo method = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName) : null;
				if (method == null)
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = null;
				if (parameters.Length == 1)
				{
					object value = args == null ? null : args[0];
					values = new object[] { value == null ? null : Convert.ChangeType(value, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
				}
				Engine.Invoke(method, c, values);
				received = true;
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
			}
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			// Compares the whole name with each object's name, so a path with '/' finds only an
			// object literally named that way, unlike Unity, which walks the hierarchy along the
			// path.
			return Engine.objects.Find(o => o.active && o.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>A change calls OnEnable or OnDisable while the object is active.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (gameObject.active)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Only world position and rotation are kept; localScale stays as it was, unlike
				// Unity, which also adjusts the scale to keep the world scale.
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>The direct child of that name, active or not.</summary>
		public Transform FindChild(string name)
		{
			// Searches only the direct children by exact name, unlike Unity, where a name
			// containing '/' is followed down the hierarchy as a path.
			return children.Find(c => c.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = localScale;
				Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1 / s.x, 1 / s.y, 1 / s.z))
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotation), Vector3.one)
					* Matrix4x4.TRS(-localPosition, Quaternion.identity, Vector3.one);
				return parentTransform == null ? local : local * parentTransform.worldToLocalMatrix;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 InverseTransformPoint(Vector3 point) { return worldToLocalMatrix.MultiplyPoint3x4(point); }

		/// <summary>Turns by the Euler angles in degrees, in its own space.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}
}
