// Stand-in for Unity's UnityEngine.GameObject: plain replacement so the game's scripts run without the engine.
// Holds its components (the Transform first) and sends Awake/OnEnable/OnDisable as it becomes (in)active.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public Transform transform { get; }

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Attaches a new component; Awake and OnEnable run now if the object is active in the hierarchy.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Register(component);
			if (activeInHierarchy)
			{
				Wake(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			Changed(was);
		}

		internal void Changed(bool wasActiveInHierarchy)
		{
			if (activeInHierarchy != wasActiveInHierarchy)
			{
				Propagate(this, !wasActiveInHierarchy);
			}
		}

		internal static void Register(Component component)
		{
			if (component is MonoBehaviour)
			{
				MonoBehaviour.live.Add((MonoBehaviour)component);
			}
		}

		// OnEnable (after Awake, the first time) or OnDisable to the components here and in active children.
		internal static void Propagate(GameObject gameObject, bool active)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				if (active)
				{
					Wake(component);
				}
				else
				{
					Messages.Send(component, "OnDisable");
				}
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Propagate(child.gameObject, active);
				}
			}
		}

		private static void Wake(Component component)
		{
			if (!component.awake)
			{
				component.awake = true;
				Messages.Send(component, "Awake");
			}
			Messages.Send(component, "OnEnable");
		}
	}
}
