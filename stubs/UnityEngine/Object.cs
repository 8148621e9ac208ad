// A stand-in for the Unity engine, not the engine: the objects, components and messages that src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// False when null or destroyed.
		public static implicit operator bool(Object o) { return o is object && !o.destroyed; }

		// At the end of the frame, or after t seconds.
		public static void Destroy(GameObject obj, float t = 0) {
			Engine.Later(t, () => Engine.Remove(obj));
		}

		// A copy of the object with its components (fields copied, each bound to the copy) at that pose.
		public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.SetActive(original.activeSelf);
			// Children are not copied and no Awake is sent to the copy, unlike Unity, which clones
			// the whole hierarchy and wakes its scripts.
			foreach (Component c in original.components)
				copy.Add((Component)c.MemberwiseClone());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (components.Find(r.required.IsInstanceOfType) == null)
					AddComponent(r.required);
			Component c = Add((Component)Activator.CreateInstance(type));
			Engine.Call(c, "Awake", null);
			return c;
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				b.started = false;
				Engine.behaviours.Add(b);
			}
			return c;
		}

		/// <summary>
		/// The transform is never in the component list, so asking for a Transform gives null here,
		/// unlike Unity.
		/// </summary>
		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		// Every behaviour of the object that has a method of that name gets it, public or not.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.Find(g => g.active && g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
		public void StartCoroutine(string methodName, object value = null) { StartCoroutine((IEnumerator)Engine.Call(this, methodName, value)); }

		public void Invoke(string methodName, float time) {
			Engine.Later(time, () => { if (this) Engine.Call(this, methodName, null); });
		}
	}

	// Positions are world positions; parent only links a child to the object it goes with.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = new Quaternion(value); }
		}

		public Vector3 forward { get { return TransformDirection(Vector3.forward); } }

		// Rolls about z, then pitches about x, then turns about y.
		public Vector3 TransformDirection(Vector3 v) {
			Vector3 e = rotation.eulerAngles * (MathF.PI / 180);
			float x = v.x * MathF.Cos(e.z) - v.y * MathF.Sin(e.z), y = v.x * MathF.Sin(e.z) + v.y * MathF.Cos(e.z);
			float z = y * MathF.Sin(e.x) + v.z * MathF.Cos(e.x);
			y = y * MathF.Cos(e.x) - v.z * MathF.Sin(e.x);
			return new Vector3(x * MathF.Cos(e.y) + z * MathF.Sin(e.y), y, z * MathF.Cos(e.y) - x * MathF.Sin(e.y));
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public readonly Type required;
		public RequireComponent(Type required) { this.required = required; }
	}

	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}

	public enum SendMessageOptions { DontRequireReceiver }

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
