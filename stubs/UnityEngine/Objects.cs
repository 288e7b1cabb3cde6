// Stand-in for the Unity engine, which no registry serves: the scene's objects and components,
// prefabs held by Resources, and the player loop that the host drives through Engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static T Instantiate<T> (T original) where T : Object
		{
			// Only a GameObject can be cloned here, and any other original fails this cast. Given
			// a component, Unity clones that component's whole object and returns the copy's
			// matching component.
			GameObject source = (GameObject)(Object)original;
			GameObject clone = new GameObject (source.name + "(Clone)");
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.transform.position = source.transform.position;
			clone.transform.rotation = source.transform.rotation;
			Dictionary<Component, Component> copies = new Dictionary<Component, Component> ();
			foreach (Component component in source.components) {
				Component copy = (Component)((Object)component).MemberwiseClone ();
				copy.gameObject = clone;
				if (copy is MonoBehaviour)
					((MonoBehaviour)copy).started = false;
				if (copy is Renderer)
					((Renderer)copy).materials = Array.ConvertAll (((Renderer)copy).materials, m => new Material (m));
				copies.Add (component, copy);
				clone.components.Add (copy);
			}
			// Fields that point at the original's components point at the clone's own.
			foreach (Component copy in clone.components) {
				for (Type type = copy.GetType (); type != typeof (Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue (copy);
						if (value is Component && copies.ContainsKey ((Component)value))
							field.SetValue (copy, copies [(Component)value]);
						if (value is Component[]) {
							Component[] array = (Component[])((Component[])value).Clone ();
							for (int i = 0; i < array.Length; i++)
								if (array [i] != null && copies.ContainsKey (array [i]))
									array [i] = copies [array [i]];
							field.SetValue (copy, array);
						}
					}
				}
			}
			foreach (Component copy in clone.components)
				copy.Send ("Awake");
			return (T)(Object)clone;
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = Instantiate ((GameObject)(Object)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}

		public static void Destroy (Object obj)
		{
			// Here the GameObject leaves the scene at once, and a component passed in is left
			// alone. Unity removes a component when given one and destroys objects only after the
			// current Update loop.
			Engine.scene.Remove (obj as GameObject);
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			// Components on objects turned off with SetActive (false) are found too, while Unity
			// by default skips inactive objects.
			List<T> found = new List<T> ();
			foreach (GameObject gameObject in Engine.scene)
				foreach (Component component in gameObject.components)
					if (component is T)
						found.Add ((T)component);
			return found.ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();

		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform ();
			transform.gameObject = this;
			Engine.scene.Add (this);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			component.Send ("Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in components)
				if (component is T)
					return (T)component;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		// The engine calls Awake, Start, Update and OnApplicationQuit by name, private ones too.
		internal void Send (string method)
		{
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (info != null)
				info.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 TransformPoint (Vector3 point)
		{
			return position + rotation * point;
		}

		public Vector3 TransformPoint (float x, float y, float z)
		{
			return TransformPoint (new Vector3 (x, y, z));
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			return Quaternion.Inverse (rotation) * (point - position);
		}

		public void LookAt (Vector3 target, Vector3 up)
		{
			rotation = Quaternion.LookRotation (target - position, up);
		}

		public void Rotate (Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler (eulers);
		}

		public void Rotate (float x, float y, float z)
		{
			Rotate (new Vector3 (x, y, z));
		}
	}

	public class Material
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public Material ()
		{
		}

		public Material (Material source)
		{
			colors = new Dictionary<string, Color> (source.colors);
		}

		public Color GetColor (string property)
		{
			return colors [property];
		}

		public void SetColor (string property, Color color)
		{
			colors [property] = color;
		}
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		public static Camera main {
			get {
				foreach (GameObject gameObject in Engine.scene)
					if (gameObject.tag == "MainCamera")
						return gameObject.GetComponent<Camera> ();
				return null;
			}
		}

		/// <summary>A ray from the camera through a pixel counted from the bottom-left corner.</summary>
		public Ray ScreenPointToRay (Vector2 point)
		{
			float tan = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			float x = (2 * point.x / Screen.width - 1) * tan * Screen.width / Screen.height;
			float y = (2 * point.y / Screen.height - 1) * tan;
			// The ray starts at the camera's position here, while Unity starts it on the near
			// clipping plane.
			return new Ray (transform.position, transform.rotation * new Vector3 (x, y, 1));
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		/// <summary>The host registers an asset; a prefab leaves the scene.</summary>
		public static void Add (string path, Object asset)
		{
			Engine.scene.Remove (asset as GameObject);
			assets [path] = asset;
		}

		public static T Load<T> (string path) where T : Object
		{
			Object asset;
			return assets.TryGetValue (path, out asset) ? asset as T : null;
		}
	}

	/// <summary>The host's side of the engine: the scene and the player loop.</summary>
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject> ();

		static List<Component> Behaviours ()
		{
			List<Component> behaviours = new List<Component> ();
			foreach (GameObject gameObject in scene.ToArray ())
				foreach (Component component in gameObject.components)
					if (component is MonoBehaviour)
						behaviours.Add (component);
			return behaviours;
		}

		/// <summary>One frame: Start on behaviours not yet started, then Update on all.</summary>
		public static void Frame ()
		{
			// Start and Update also reach behaviours on objects turned off with SetActive (false),
			// unlike Unity, which skips inactive objects.
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.Send ("Start");
				}
			}
			foreach (Component behaviour in Behaviours ())
				behaviour.Send ("Update");
		}

		public static void Quit ()
		{
			foreach (Component behaviour in Behaviours ())
				behaviour.Send ("OnApplicationQuit");
		}

		public static void Clear ()
		{
			scene.Clear ();
		}
	}
}
