// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour,
// MonoBehaviour and the inspector attributes): just what the game's scripts and the player use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// This is reference equality only, so a destroyed object's Equals(null) is false here,
		/// while Unity's Equals treats it like == and gives true.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject;
			return (T)(Object)Clone(source, source.transform.localPosition, false, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The rotation is ignored, unlike in Unity, which gives the clone that rotation.
			return (T)(Object)Clone(original as GameObject, position, false, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)(Object)Clone(original as GameObject, position, false, parent);
		}

		/// <summary>
		/// Keeps the original's local position under the new parent.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject;
			return (T)(Object)Clone(source, source.transform.localPosition, true, parent);
		}

		public static void Destroy(Object obj)
		{
			Engine.ScheduleDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.ScheduleDestroy(obj, t);
		}

		static GameObject Clone(GameObject original, Vector3 position, bool local, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, map);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			if (parent != null)
				clone.transform.SetParent(parent, false);
			if (local)
				clone.transform.localPosition = position;
			else
				clone.transform.position = position;
			if (clone.activeInHierarchy)
				Engine.Activate(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject clone = original.transform is RectTransform
				? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
			clone.tag = original.tag;
			clone.activeSelfValue = original.activeSelfValue;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.eulerAngles = original.transform.eulerAngles;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component component in original.components) {
				if (!(component is Transform))
					map[component] = clone.AddComponent(component.GetType(), false);
			}
			foreach (Transform child in original.transform.children) {
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		/// <summary>
		/// Engine components keep their whole state; scripts keep their serialized fields (public or
		/// [SerializeField]). References into the cloned hierarchy point at the clones.
		/// </summary>
		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType) {
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false);
					// Other reference values, such as a List or a plain serializable class, are
					// shared with the original here, whereas Unity's serializer gives the clone
					// its own copy.
					if (engineType || serialized)
						field.SetValue(target, Remap(field.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object reference = value as Object;
			if (!ReferenceEquals(reference, null) && map.ContainsKey(reference))
				return map[reference];
			Object[] array = value as Object[];
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array[i], map), i);
				return copy;
			}
			return value;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, enableCalled;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here, so changing it sends neither OnEnable nor OnDisable, which
		/// Unity's enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
