// Stand-in for the HOTween tween engine (Holoville.HOTween): a small working replacement that sets the named
// properties by reflection, advanced each frame by a hidden MonoBehaviour's Update.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	using Holoville.HOTween.Core;

	public enum EaseType { Linear, EaseOutCubic, EaseInOutCubic }

	public static class HOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();
		private static GameObject runner;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (runner == null)
			{
				runner = new GameObject("HOTween");
				runner.AddComponent<Runner>();
			}
			Tweener tweener = new Tweener(target, duration, parms);
			tweens.Add(tweener);
			return tweener;
		}

		/// <summary>Registered tweens (waiting, running, or completed but kept) on that very target.</summary>
		public static List<Tweener> GetTweenersByTarget(object target, bool includeNestedTweens)
		{
			// includeNestedTweens is ignored here. HOTween uses it to also return tweens nested
			// inside sequences, but this stub has no sequences, so there are never nested tweens
			// to include.
			return tweens.FindAll(t => ReferenceEquals(t.target, target));
		}

		private class Runner : MonoBehaviour
		{
			private void Update()
			{
				foreach (Tweener tweener in tweens.ToArray())
				{
					tweener.Advance(Time.deltaTime);
				}
			}
		}
	}

	public class TweenParms
	{
		internal readonly List<(string name, object end, bool relative)> props = new List<(string, object, bool)>();
		internal float delay;
		internal EaseType ease = EaseType.EaseOutCubic;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endValue)
		{
			return Prop(propName, endValue, false);
		}

		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add((propName, endValue, isRelative));
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	public class Tweener
	{
		private static int count;
		private readonly int order = count++;
		internal readonly object target;
		private readonly float duration;
		private readonly TweenParms parms;
		private PropertyInfo[] infos;
		private float[][] starts;
		private float[][] ends;
		private float elapsed;
		private bool complete;
		private bool killed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		public bool autoKillOnComplete { get; set; } = true;

		public void Kill()
		{
			killed = true;
			HOTween.tweens.Remove(this);
		}

		/// <summary>Rewinds to the start values captured when it first started and plays again, delay included.</summary>
		public void Restart()
		{
			if (killed)
			{
				return;
			}
			elapsed = 0f;
			complete = false;
			if (infos != null)
			{
				Write(0f);
			}
			if (!HOTween.tweens.Contains(this))
			{
				int index = HOTween.tweens.FindIndex(t => t.order > order);
				HOTween.tweens.Insert(index < 0 ? HOTween.tweens.Count : index, this);
			}
		}

		internal void Advance(float deltaTime)
		{
			if (killed || complete || (elapsed += deltaTime) < parms.delay)
			{
				return;
			}
			if (infos == null)
			{
				Capture();
			}
			float t = duration > 0f ? Math.Min(1f, (elapsed - parms.delay) / duration) : 1f;
			Write(t < 1f ? Eased(t) : 1f);
			if (t >= 1f)
			{
				complete = true;
				if (autoKillOnComplete)
				{
					Kill();
				}
				if (parms.onComplete != null)
				{
					parms.onComplete();
				}
			}
		}

		private float Eased(float t)
		{
			switch (parms.ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
				default: return 1f - (float)Math.Pow(1f - t, 3);
			}
		}

		// Reads each property's start value (public property of the target's runtime type); relative adds it to the end.
		private void Capture()
		{
			int n = parms.props.Count;
			infos = new PropertyInfo[n];
			starts = new float[n][];
			ends = new float[n][];
			for (int i = 0; i < n; i++)
			{
				PropertyInfo info = target.GetType().GetProperty(parms.props[i].name, BindingFlags.Public | BindingFlags.Instance);
				float[] start = info != null && info.CanWrite ? Components(info.GetValue(target)) : null;
				float[] end = Components(parms.props[i].end);
				if (start == null || end == null || start.Length != end.Length)
				{
					Debug.LogWarning("HOTween: cannot tween " + parms.props[i].name + " on " + target.GetType().Name);
					continue;
				}
				for (int j = 0; parms.props[i].relative && j < end.Length; j++)
				{
					end[j] += start[j];
				}
				infos[i] = info;
				starts[i] = start;
				ends[i] = end;
			}
		}

		// Sets each property k of the way from start to end (k = 1 writes the exact end value).
		private void Write(float k)
		{
			for (int i = 0; i < infos.Length; i++)
			{
				if (infos[i] != null)
				{
					float[] v = new float[ends[i].Length];
					for (int j = 0; j < v.Length; j++)
					{
						v[j] = k >= 1f ? ends[i][j] : starts[i][j] + (ends[i][j] - starts[i][j]) * k;
					}
					Type type = infos[i].PropertyType;
					object value = type == typeof(Vector2) ? new Vector2(v[0], v[1])
						: type == typeof(Vector3) ? new Vector3(v[0], v[1], v[2])
						: type == typeof(Quaternion) ? Quaternion.Euler(v[0], v[1], v[2])
						: type == typeof(Color) ? new Color(v[0], v[1], v[2], v[3])
						: type == typeof(Rect) ? new Rect(v[0], v[1], v[2], v[3])
						: Convert.ChangeType(v[0], type);
					infos[i].SetValue(target, value);
				}
			}
		}

		// The values of a supported type as floats; a Quaternion is tweened as its Euler angles.
		private static float[] Components(object value)
		{
			switch (value)
			{
				case Vector2 v: return new float[] { v.x, v.y };
				case Vector3 v: return new float[] { v.x, v.y, v.z };
				case Quaternion q: return Components(q.eulerAngles);
				case Color c: return new float[] { c.r, c.g, c.b, c.a };
				case Rect r: return new float[] { r.x, r.y, r.width, r.height };
				case float f: return new float[] { f };
				case double d: return new float[] { (float)d };
				case int n: return new float[] { n };
				default: return null;
			}
		}
	}
}
