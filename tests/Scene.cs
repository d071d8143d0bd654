using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public class TestBehaviour : MonoBehaviour
{
}

static class Scene
{
	public static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>Sets a field, private ones too, as a scene load would.</summary>
	public static void Set(object target, string field, object value)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		var t = target.GetType();
		while (t.GetField(field, flags) == null)
			t = t.BaseType;
		t.GetField(field, flags).SetValue(target, value);
	}

	public static T Wake<T>(T component, params object[] fields) where T : Component
	{
		for (int i = 0; i < fields.Length; i += 2)
			Set(component, (string)fields[i], fields[i + 1]);
		component.gameObject.SetActive(true);
		return component;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Frame();
	}

	public static Camera Cam()
	{
		var go = new GameObject("Camera");
		go.transform.position = new Vector3(0, 0, -10);
		var camera = go.AddComponent<Camera>();
		go.AddComponent<DalrilinCamera>();
		return camera;
	}

	public static void Mouse(Vector3 world, bool pressed, int frames = 0)
	{
		Input.SetMouse(Camera.main.WorldToScreenPoint(world), pressed);
		Frames(frames);
	}

	public static string Errors(Action action)
	{
		var was = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(was);
		}
		return log.ToString();
	}
}
