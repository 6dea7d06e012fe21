// Stand-in for Unity's UnityEngine Component, Behaviour and Transform: plain replacement so the game's scripts
// run without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awake;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string typeName)
		{
			return gameObject.components.Find(c => c.GetType().Name == typeName);
		}

		/// <summary>Components of type T on this object and its descendants, depth-first, skipping inactive children.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(gameObject, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject gameObject, List<T> found)
		{
			foreach (Component component in gameObject.components)
			{
				if (component is T)
				{
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in gameObject.transform.children)
			{
				if (child.gameObject.activeSelf)
				{
					Collect(child.gameObject, found);
				}
			}
		}

		// A shallow copy attached to owner, not yet awake or started (for Instantiate).
		internal Component CloneFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awake = false;
			if (copy is MonoBehaviour)
			{
				((MonoBehaviour)copy).started = false;
			}
			owner.components.Add(copy);
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		/// <summary>
		/// Unlike Unity, where setting parent keeps the world position, rotation and scale by
		/// changing the local values, this stub has no world space and leaves localPosition,
		/// localRotation and localScale as they were.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				SetParentQuietly(value);
				gameObject.Changed(was);
			}
		}

		internal void SetParentQuietly(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}
	}
}
