// Stand-in for Unity's GameObject, Transform and RectTransform: tags, activation, components and the
// transform hierarchy (world position = parent's position + local position times parent's scale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal bool activeSelfValue = true;
		internal bool isPrefab, dying;
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
			foreach (Type type in componentTypes) {
				if (type != typeof(RectTransform))
					AddComponent(type, true);
			}
		}

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelfValue = value;
			bool now = activeInHierarchy;
			if (!was && now)
				Engine.Activate(this);
			else if (was && !now)
				Engine.Deactivate(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components) {
				if (component is T && !component.destroyed)
					return (T)(object)component;
			}
			return default(T);
		}

		/// <summary>
		/// This object first, then its active children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children) {
				if (child.gameObject.activeSelf) {
					found = child.gameObject.GetComponentInChildren<T>();
					if (found != null)
						return found;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T), true);
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponent(componentType, true);
		}

		internal Component AddComponent(Type type, bool wake)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Register(component);
			if (wake && activeInHierarchy)
				Engine.Wake(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag string is accepted here and simply matches nothing, whereas Unity throws
			// when the tag is not defined in the project's tag list.
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.FindWithTag(tag);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 eulerAngles { get; set; }

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get {
				if (parentTransform == null)
					return localPosition;
				// Parent rotation is ignored because eulerAngles never enters the sum, while Unity
				// transforms the local position by the parent's rotation as well as its scale.
				return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 scale = parentTransform.lossyScale;
					Vector3 offset = value - parentTransform.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, scale.z == 0 ? 0 : offset.z / scale.z);
				}
			}
		}

		/// <summary>
		/// A child put under a prefab becomes part of that prefab and leaves the scene.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
				if (newParent.gameObject.isPrefab)
					Engine.MakePrefab(gameObject);
			}
			if (worldPositionStays)
				position = world;
		}

		public Transform FindChild(string childName)
		{
			// Only a direct child whose name matches exactly is found, whereas Unity's Find also
			// follows a path such as a/b down the hierarchy.
			foreach (Transform child in children) {
				if (child.gameObject.name == childName)
					return child;
			}
			return null;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchorMin { get; set; }
	}
}
