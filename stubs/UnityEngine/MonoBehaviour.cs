// Stand-in for Unity's UnityEngine MonoBehaviour, Coroutine, WaitForSeconds and Time: plain replacement so the
// game's scripts run without the engine. The host runs frames with Time.RunFrame(deltaTime).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> waiting = new List<Coroutine>();
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine, null, 0f);
			if (coroutine.Step())
			{
				waiting.Add(coroutine);
			}
			return coroutine;
		}

		public void Invoke(string methodName, float time)
		{
			waiting.Add(new Coroutine(this, null, methodName, time));
		}

		internal bool Runs
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	/// <summary>A running coroutine, or an Invoke timer when it has a method name instead of a routine.</summary>
	public class Coroutine
	{
		private readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private readonly string method;
		private float wait;
		private float elapsed;
		private int frame = Time.frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method, float wait)
		{
			this.owner = owner;
			this.routine = routine;
			this.method = method;
			this.wait = wait;
		}

		// Moves the routine on: a WaitForSeconds waits its seconds, anything else one frame. False when finished.
		internal bool Step()
		{
			if (!routine.MoveNext())
			{
				return false;
			}
			WaitForSeconds seconds = routine.Current as WaitForSeconds;
			wait = seconds != null ? seconds.seconds : 0f;
			elapsed = 0f;
			frame = Time.frame;
			return true;
		}

		// Counts frame time from the frame after it began waiting; a coroutine pauses while inactive. False when done.
		internal bool Tick(float deltaTime)
		{
			if (frame == Time.frame || (routine != null && !owner.gameObject.activeInHierarchy) || (elapsed += deltaTime) < wait)
			{
				return true;
			}
			if (routine != null)
			{
				return Step();
			}
			if (Messages.Find(owner.GetType(), method) == null)
			{
				Debug.LogError("Invoke: " + owner.GetType().Name + " has no method " + method);
			}
			Messages.Send(owner, method);
			return false;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		internal static int frame;

		public static float deltaTime { get; private set; }

		/// <summary>One frame: Start (once) then Update on behaviours that existed at its start, then timers.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			frame++;
			MonoBehaviour[] behaviours = MonoBehaviour.live.ToArray();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && behaviour.Runs)
				{
					behaviour.started = true;
					Messages.Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started && behaviour.Runs)
				{
					Messages.Send(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in MonoBehaviour.waiting.ToArray())
			{
				if (!coroutine.Tick(deltaTime))
				{
					MonoBehaviour.waiting.Remove(coroutine);
				}
			}
		}
	}
}
