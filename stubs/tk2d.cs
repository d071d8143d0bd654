// Stand-in for the tk2d (2D Toolkit) sprite and UI toolkit: sprites that keep their colour, scale
// and sprite id, a text mesh that builds one quad a character, UI items raised from the stand-in
// mouse, a toggle button, a camera and its anchors. Not tk2d itself: nothing is drawn.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;
}

public class tk2dSprite : tk2dBaseSprite { }

/// <summary>Keeps a MeshFilter mesh of one quad a character, with its colours, and a MeshRenderer with a material.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string m_Text = "";
	[SerializeField] Color m_Color = Color.white;

	public string text { get { return m_Text; } set { m_Text = value; Commit(); } }
	public Color color { get { return m_Color; } set { m_Color = value; Commit(); } }

	void Awake() { Commit(); }

	void Commit()
	{
		int n = m_Text.Length;
		var mesh = new Mesh();
		mesh.vertices = new Vector3[n * 4];
		mesh.uv = new Vector2[n * 4];
		mesh.colors = new Color[n * 4];
		mesh.triangles = new int[n * 6];
		for (int i = 0; i < n; i++)
		{
			for (int k = 0; k < 4; k++)
			{
				mesh.vertices[i * 4 + k] = new Vector3(i + k % 2, k / 2, 0) * 0.1f;
				mesh.uv[i * 4 + k] = new Vector2(k % 2, k / 2);
				mesh.colors[i * 4 + k] = m_Color;
			}
			int[] quad = { 0, 2, 1, 1, 2, 3 };
			for (int k = 0; k < 6; k++)
				mesh.triangles[i * 6 + k] = i * 4 + quad[k];
		}
		var meshFilter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh = mesh;
		var meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
		if (meshRenderer.sharedMaterial == null)
			meshRenderer.sharedMaterial = new Material(Shader.Find("tk2d/BlendVertexColor"));
	}
}

/// <summary>
/// Raised from the mouse: OnDown on a press over its collider; on the release OnUp, OnClick when
/// still over it, then OnRelease.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown, OnUp, OnClick, OnRelease;
	bool pressed;

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && IsUnderMouse())
		{
			pressed = true;
			if (OnDown != null) OnDown();
		}
		else if (pressed && !Input.GetMouseButton(0))
		{
			pressed = false;
			if (OnUp != null) OnUp();
			if (IsUnderMouse() && OnClick != null) OnClick();
			if (OnRelease != null) OnRelease();
		}
	}

	bool IsUnderMouse()
	{
		RaycastHit hit;
		return Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == transform;
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

/// <summary>A click on its item flips it.</summary>
public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
	[SerializeField] bool isOn;
	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (value == isOn) return;
			isOn = value;
			if (OnToggle != null) OnToggle(this);
		}
	}

	void OnEnable() { uiItem.OnClick += Click; }
	void OnDisable() { uiItem.OnClick -= Click; }
	void Click() { IsOn = !IsOn; }
}

public class tk2dCameraAnchor : MonoBehaviour
{
	[SerializeField] Camera anchorCamera;
	public Camera AnchorCamera { get { return anchorCamera; } set { anchorCamera = value; } }
}

public class tk2dCamera : MonoBehaviour
{
	public class Settings
	{
		public float orthographicPixelsPerMeter = 100;
	}

	public Settings CameraSettings = new Settings();
	public static tk2dCamera Instance { get { return FindObjectOfType<tk2dCamera>(); } }
}
