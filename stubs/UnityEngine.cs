// Stand-in for the Unity engine, which can't be had here: only the members that the plugin and the
// example call. Objects live in one process-wide list, as the engine keeps every loaded object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52 }

	public class Object
	{
		internal static List<Object> all = new List<Object>();

		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public Object() { all.Add(this); }

		public virtual string name { get; set; }

		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// Only a null check in this stub; in Unity a destroyed object also converts to false.
		/// </summary>
		public static implicit operator bool(Object obj) => !(obj is null);

		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// Copies plain data (serializable classes and arrays) and keeps references to other engine
		/// objects shared; a GameObject is copied with its components and children.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			// A component is cloned alone in this stub and still points at the original
			// GameObject, and references into a copied hierarchy stay on the originals. Unity
			// copies a component's whole GameObject and remaps such references to the copies.
			T copy = (T)(original is GameObject go ? go.Copy() : original.Clone());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal Object Clone()
		{
			Object copy = (Object)MemberwiseClone();
			all.Add(copy);
			for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					if (field.IsNotSerialized) field.SetValue(copy, null);
					else if (value is Array array) field.SetValue(copy, array.Clone());
					else if (value != null && !(value is Object) && !(value is string) && value.GetType().IsClass && value.GetType().IsSerializable)
						field.SetValue(copy, memberwiseClone.Invoke(value, null));
				}
			return copy;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] private List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform => GetComponent<Transform>();

		/// <summary>
		/// Calls the new component's Awake, as the engine does.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.Attach(this);
			components.Add(component);
			type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

		internal GameObject Copy()
		{
			GameObject copy = (GameObject)Clone();
			copy.components = new List<Component>();
			foreach (Component component in components)
			{
				Component componentCopy = (Component)component.Clone();
				componentCopy.Attach(copy);
				copy.components.Add(componentCopy);
			}
			copy.transform.children = transform.children.Select(child => child.gameObject.Copy().transform).ToList();
			return copy;
		}
	}

	public class Component : Object
	{
		private GameObject attachedTo;

		// Read-only, as in the engine, so copying a component's properties never moves it to another object.
		public GameObject gameObject => attachedTo;

		internal void Attach(GameObject gameObject) => attachedTo = gameObject;

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class MonoBehaviour : Component { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class Transform : Component
	{
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// Only appends to the new parent's list and keeps any old parent's list as it was; in
		/// Unity the transform also leaves its previous parent.
		/// </summary>
		public void SetParent(Transform parent) => parent.children.Add(this);
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];

		[NonSerialized] private bool instanced;

		/// <summary>
		/// This renderer's own material instances, made on first use.
		/// </summary>
		public Material[] materials
		{
			get
			{
				if (!instanced) sharedMaterials = sharedMaterials.Select(Object.Instantiate).ToArray();
				instanced = true;
				return sharedMaterials;
			}
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Sprite : Object { }

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
	}

	public static class Resources
	{
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.all.OfType<T>().ToArray();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}
