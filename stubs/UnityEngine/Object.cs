// Stand-in for Unity's UnityEngine.Object: plain replacement so the game's scripts run without the engine.
// Instantiate copies a GameObject hierarchy as a prefab clone does; Messages calls Awake, Start, ... by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Copies original's GameObject hierarchy, remapping references inside it; returns original's copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject root = Copy(source, map, copies);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			foreach (Component copy in copies)
			{
				Remap(copy, map);
				GameObject.Register(copy);
			}
			if (root.activeInHierarchy)
			{
				GameObject.Propagate(root, true);
			}
			return map[original];
		}

		private static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					copies.Add((Component)(map[component] = component.CloneFor(copy)));
				}
			}
			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, map, copies).transform.SetParentQuietly(copy.transform);
			}
			return copy;
		}

		// Points fields at the copies of objects inside the hierarchy, gives arrays and lists a copy of their own
		// (remapped too) and drops delegates (event handlers are not copied).
		private static void Remap(Component copy, Dictionary<Object, Object> map)
		{
			for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					if (value is Delegate)
					{
						field.SetValue(copy, null);
					}
					else if (value is Array || (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)))
					{
						IList list = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
						for (int i = 0; i < list.Count; i++)
						{
							list[i] = Mapped(list[i], map);
						}
						field.SetValue(copy, list);
					}
					else
					{
						field.SetValue(copy, Mapped(value, map));
					}
				}
			}
		}

		private static object Mapped(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
		}
	}

	/// <summary>Finds and calls the engine's message methods (Awake, OnEnable, Start, ...), private ones too.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		// The most derived declaration, searching up the base types.
		internal static MethodInfo Find(Type type, string method)
		{
			MethodInfo found;
			if (!cache.TryGetValue((type, method), out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				cache[(type, method)] = found;
			}
			return found;
		}

		internal static void Send(object target, string method)
		{
			MethodInfo info = Find(target.GetType(), method);
			if (info != null)
			{
				info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}
}
