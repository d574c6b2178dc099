// Stand-in for Unity: objects, game objects, components, transforms and behaviours, plain, so that the
// game's scripts run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
	/// Tests false once destroyed, as a Unity object does.
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original)
		{
			return Copy(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy(original, t => { t.position = position; t.rotation = rotation; });
		}

		/// Copies the original's whole hierarchy with its components' field values, and returns the
		/// copy in the original's type.
		static Object Copy(Object original, Action<Transform> place)
		{
			Component part = original as Component;
			GameObject source = part ? part.gameObject : (GameObject)original;
			GameObject copy = CopyTree(source, source.name + "(Clone)");
			if(place != null)
				place(copy.transform);
			Engine.Activate(copy);
			return part ? copy.GetComponent(original.GetType()) : copy;
		}

		static GameObject CopyTree(GameObject source, string name)
		{
			GameObject copy = new GameObject(name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach(Component c in source.components)
				if(!(c is Transform))
					copy.components.Add(c.Copy(copy));
			foreach(Transform child in source.transform.children)
				CopyTree(child.gameObject, child.name).transform.SetParent(copy.transform);
			return copy;
		}

		/// The game object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only game objects can be passed here, because a component throws an invalid cast;
			// Unity's Destroy removes just that component.
			Engine.doomed.Add((GameObject)obj);
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string can be set as the tag in this stub, where Unity throws for a tag not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";
		internal bool active = true, prefab;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }

		/// Prefabs are kept out of the scene: they never count as active.
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !prefab); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// An active object of that name.
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if(was && !activeInHierarchy)
				Engine.Deactivated();
			else if(!was)
				Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Enable(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		internal Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		/// Calls the method of that name, whatever its access, on each behaviour of an active object.
		public void SendMessage(string methodName)
		{
			if(!activeInHierarchy)
				return;
			bool received = false;
			foreach(Component c in components.ToArray())
				received |= c is MonoBehaviour && Engine.Call(c, methodName);
			if(!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		internal virtual Component Copy(GameObject owner)
		{
			// Fields are copied shallowly in this stub, so a reference to another part of the
			// copied hierarchy, or a list, still points at the original's; Unity's Instantiate
			// copies serialized lists and points such references at the matching part of the
			// clone.
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: changing it calls neither OnEnable nor OnDisable, unlike
		/// Unity, which calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Copy(GameObject owner)
		{
			MonoBehaviour m = (MonoBehaviour)base.Copy(owner);
			m.awoken = m.started = false;
			return m;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add(r);
			Engine.Resume(r);
			return new Coroutine();
		}

		public void StopAllCoroutines()
		{
			Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
		}

		/// Calls the method after time seconds, then every repeatRate seconds, of scaled time.
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, next = Engine.now + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(r => ReferenceEquals(r.owner, this) && r.method == methodName);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				// localScale is left as it is, where Unity also changes it to keep the world
				// scale.
				rotation = r;
			}
		}

		internal void SetParent(Transform value)
		{
			if(parentTransform)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if(value)
				value.children.Add(this);
		}

		public Vector3 position
		{
			// The parent's scale is not applied in this stub, where Unity's world position
			// includes it.
			get { return parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition; }
			set { localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// Moves in the transform's own axes.
		public void Translate(float x, float y, float z)
		{
			position += rotation * new Vector3(x, y, z);
		}

		/// Turns about the transform's own axes.
		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}
	}

	public sealed class Coroutine
	{
	}

	/// Waits in scaled time.
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
