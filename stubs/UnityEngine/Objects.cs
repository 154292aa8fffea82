// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		private string _name = "";
		internal bool destroyed;

		public string name {
			get { return this is Component ? ((Component)this).gameObject._name : _name; }
			// Setting the name through a component stores it on the component itself, where the
			// getter never reads it; Unity renames the GameObject instead.
			set { _name = value; }
		}

		/// <summary>
		/// A destroyed object counts as null, as it does in the engine.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>
		/// Copies the object's whole GameObject; the copy is active, as a copy of a prefab asset is.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Copy(original, position, rotation);
		}

		public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Engine.kept.Add(Engine.GameObjectOf(target)); }

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				T found = go.GetComponent<T>();
				if (found) return found;
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		private bool _activeSelf = true;
		private readonly Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (value == _activeSelf || destroyed) return;
			bool parentActive = _transform.parent == null || _transform.parent.gameObject.activeInHierarchy;
			if (!value && parentActive) Engine.Deactivate(this);
			_activeSelf = value;
			if (value && parentActive) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(require.type) == null) AddComponent(require.type);
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			Engine.InitSerializedFields(component);
			components.Add(component);
			if (activeInHierarchy) Engine.Wake(component);
			return component;
		}

		internal Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		/// <summary>
		/// Collects components from inactive children too, whereas Unity's overload without
		/// includeInactive skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T) found.Add((T)(object)c);
			foreach (Transform child in _transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		private bool _enabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled {
			get { return _enabled; }
			set {
				if (value == _enabled) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	public class Transform : Component, IEnumerable {
		private Transform _parent;
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value); }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		/// <summary>
		/// Keeps the world position, rotation and scale.
		/// </summary>
		public void SetParent(Transform newParent) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if (_parent != null) _parent.children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
			localScale = Divide(worldScale, _parent == null ? Vector3.one : _parent.lossyScale);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
		}

		public Matrix4x4 worldToLocalMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Divide(Vector3.one, localScale))
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotation), Vector3.one)
					* Matrix4x4.TRS(-localPosition, Quaternion.identity, Vector3.one);
				return _parent == null ? local : local * _parent.worldToLocalMatrix;
			}
		}

		/// <summary>
		/// Does nothing for a root transform, whereas Unity moves it among the scene's root
		/// objects.
		/// </summary>
		public void SetAsFirstSibling() {
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(0, this);
		}

		public void SetAsLastSibling() {
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	public class TooltipAttribute : Attribute {
		public TooltipAttribute(string tooltip) { }
	}

	public class RangeAttribute : Attribute {
		/// <summary>
		/// The limits are discarded here; Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}
}
