// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components, behaviours
// and the transform hierarchy, with only the members that the game calls. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original);
		/// <summary>
		/// Every object is cast to GameObject, so passing a component throws InvalidCastException
		/// in this stub, unlike Unity, which destroys just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => Engine.Find(type);

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsGone(a) && IsGone(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		static bool IsGone(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;
		public override bool Equals(object other) => base.Equals(other);
		public override int GetHashCode() => base.GetHashCode();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		// Set by Engine.Prefab: kept out of the scene until a copy is made.
		internal bool prefab;

		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component, true);
			return component;
		}

		internal void Attach(Component component, bool activate)
		{
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component, activate);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components) {
				if (component is T found) return found;
			}
			return default;
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy) Engine.ActiveChanged(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.GetComponent<T>();
				if (found is object) return found;
			}
			return default;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// Keeps the world position and rotation, as the engine does.
		public Transform parent {
			get => parentTransform;
			// World scale is not kept when the parent changes, unlike Unity, which also adjusts
			// localScale so that world scale stays the same.
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParent(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Vector3 position {
			// The parents' localScale is ignored here, unlike Unity, which scales the local offset
			// by the parents' scale when it works out world position.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// Along its own axes.
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;

		public bool enabled {
			get => isEnabled;
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				// Toggling a Behaviour that is not a MonoBehaviour throws InvalidCastException in
				// this stub; Unity toggles any Behaviour.
				Engine.EnabledChanged((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;

		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}
}
