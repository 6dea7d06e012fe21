using System;
using System.Collections.Generic;
using System.IO;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Builds GameObjects as a scene holds them and plays Unity's part: frames, and the console the game logs to.
/// </summary>
static class Scene
{
	// The tween runner is made once, before any test object, so it updates after their Start each frame.
	static Scene()
	{
		HOTween.To(new object(), 0f, new TweenParms());
	}

	public static GameObject Object(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		return Object(name, parent).AddComponent<T>();
	}

	public static void Frames(float seconds, float dt = 0.05f)
	{
		for (int i = 0; i < Math.Round(seconds / dt); i++) Time.RunFrame(dt);
	}

	/// <summary>Runs frames for that long, noting the value after each.</summary>
	public static List<float> Record(float seconds, Func<float> value, float dt = 0.05f)
	{
		List<float> values = new List<float>();
		for (int i = 0; i < Math.Round(seconds / dt); i++)
		{
			Time.RunFrame(dt);
			values.Add(value());
		}
		return values;
	}

	/// <summary>What the game writes with Debug.Log/LogWarning/LogError while action runs.</summary>
	public static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}
}
