/*
 * TestBehaviour is an empty component that tests use as an owner. Scene builds objects inactive,
 * sets fields by name and then activates them, so startup code runs with the fields in place. It
 * also creates a camera at z -10, moves the mouse and steps frames, and captures error output.
 */
using System;
using System.IO;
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

	public static T Wake<T>(T component, params object[] fields) where T : Component
	{
		// Fields arrive as alternating name and value pairs.
		for (int i = 0; i < fields.Length; i += 2)
			ExampleScene.Set(component, (string)fields[i], fields[i + 1]);
		// Activating only after the fields are set means Awake and OnEnable see the final values.
		component.gameObject.SetActive(true);
		return component;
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
		ExampleScene.Mouse(world, pressed);
		ExampleScene.Frames(frames);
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
			// Console.Error is restored in finally, even if the action throws.
			Console.SetError(was);
		}
		return log.ToString();
	}
}
