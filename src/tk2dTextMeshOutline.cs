/*
 * Draws an outline behind a tk2dTextMesh by placing `fidelity` child copies of its mesh, all
 * tinted one color, in a ring around the text. LateUpdate watches the text string, and when it
 * changes RefreshOutline finds or creates the children and copies the text mesh's geometry into
 * meshes owned by this outline. RefreshPositions then spreads the copies on a circle whose radius
 * is the thickness in pixels converted to world units. The Thickness and Color setters re-apply
 * positions or colors to the existing copies without rebuilding geometry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class tk2dTextMeshOutline : MonoBehaviour
{
	public float Thickness
	{
		get
		{
			return this.thickness;
		}
		set
		{
			if (this.thickness != value)
			{
				this.thickness = value;
				// This only moves copies that already exist; before the first build the list is
				// empty, so it does nothing.
				this.RefreshPositions();
			}
		}
	}

	public Color Color
	{
		get
		{
			return this.color;
		}
		set
		{
			if (this.color != value)
			{
				this.color = value;
				this.RefreshColors();
			}
		}
	}

	public int Fidelity
	{
		get
		{
			return this.fidelity;
		}
	}

	private void Awake()
	{
		this.textMesh = base.GetComponent<tk2dTextMesh>();
		this.lastText = string.Empty;
	}

	private void OnDestroy()
	{
		for (int i = 0; i < this.outlines.Count; i++)
		{
			// Copies are found by the name pattern RefreshOutline gives them, "<name> (Outline
			// #i)".
			GameObject gameObject = base.gameObject.FindChild(base.name + " (Outline #" + i + ")");
			if (gameObject != null)
			{
				if (Application.isPlaying)
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(gameObject);
				}
			}
		}
	}

	private void LateUpdate()
	{
		// Awake sets lastText to empty, so the first frame with non-empty text triggers the first
		// build, and text that stays empty never builds copies.
		if (this.textMesh.text != this.lastText)
		{
			this.RefreshOutline();
			this.lastText = this.textMesh.text;
		}
	}

	private void RefreshOutline()
	{
		this.outlines.Clear();
		for (int i = 0; i < this.fidelity; i++)
		{
			// Children that already exist are reused by name, so repeated rebuilds do not pile up
			// objects.
			GameObject gameObject = base.gameObject.FindChild(base.name + " (Outline #" + i + ")");
			if (gameObject == null)
			{
				gameObject = new GameObject();
				gameObject.name = base.name + " (Outline #" + i + ")";
				gameObject.transform.parent = base.transform;
			}
			MeshRenderer meshRenderer = gameObject.UseComponent<MeshRenderer>();
			meshRenderer.material = this.textMesh.renderer.sharedMaterial;
			this.outlines.Add(gameObject.UseComponent<MeshFilter>());
		}
		for (int j = 0; j < this.outlines.Count; j++)
		{
			Mesh sharedMesh = this.textMesh.GetComponent<MeshFilter>().sharedMesh;
			// Each copy gets its own mesh, made once by this outline and refilled on each rebuild, so
			// tinting it leaves the text's mesh untouched.
			if (j == this.meshes.Count)
			{
				this.meshes.Add(new Mesh());
			}
			Mesh mesh = this.meshes[j];
			mesh.Clear();
			mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
			mesh.uv = (Vector2[])sharedMesh.uv.Clone();
			mesh.triangles = (int[])sharedMesh.triangles.Clone();
			// The color count follows the source mesh's colors array length, not its vertex count.
			mesh.colors = ArrayExt.Fill<Color>(this.color, sharedMesh.colors.Length);
			this.outlines[j].mesh = mesh;
		}
		this.RefreshPositions();
	}

	private void RefreshPositions()
	{
		float unitsPerPixel = 1f / tk2dCamera.Instance.CameraSettings.orthographicPixelsPerMeter;
		for (int i = 0; i < this.outlines.Count; i++)
		{
			// With fidelity 8 the angles are 0°, 45°, up to 315°; thickness 2 at 100 pixels per
			// meter puts each copy 0.02 units from the text, with a 0.01 local z offset.
			float angle = i * Mathf.PI * 2f / this.fidelity;
			this.outlines[i].transform.localPosition = new Vector3(Mathf.Cos(angle) * this.thickness * unitsPerPixel, Mathf.Sin(angle) * this.thickness * unitsPerPixel, 0.01f);
			this.outlines[i].transform.localRotation = Quaternion.identity;
		}
	}

	private void RefreshColors()
	{
		for (int i = 0; i < this.outlines.Count; i++)
		{
			MeshFilter meshFilter = this.outlines[i];
			Mesh sharedMesh = meshFilter.sharedMesh;
			// This mesh is the copy's own mesh from meshes, so the text's mesh keeps its colors.
			sharedMesh.colors = ArrayExt.Fill<Color>(this.color, sharedMesh.colors.Length);
		}
	}

	private tk2dTextMesh textMesh;

	private string lastText;

	[SerializeField]
	private float thickness = 2f;

	[SerializeField]
	private Color color = new Color(0f, 0f, 0f, 0.8f);

	[SerializeField]
	private int fidelity = 8;

	private List<MeshFilter> outlines = new List<MeshFilter>();

	private List<Mesh> meshes = new List<Mesh>();
}
