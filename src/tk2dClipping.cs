/*
 * Clips a set of mesh renderers to a rectangle around this object by giving each one a material
 * that uses the tk2d/ClipBlendVertexColor* shader with the same main texture, and restores the
 * original materials when the component is disabled. renderers, materialsOriginal and
 * materialsClipping are index-aligned, so each add, remove and swap updates all three at one
 * index. Clip materials are reused per main texture, and all of them get the same _Clip and
 * _Falloff values, sent again when the rect, the falloff or the world position changes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class tk2dClipping : MonoBehaviour {
	[SerializeField] Rect rect;
	[SerializeField] float falloff;
	Vector3 positionLast;
	[SerializeField] List<MeshRenderer> renderers = new List<MeshRenderer>();
	List<Material> materials = new List<Material>();
	List<Texture> textures = new List<Texture>();
	List<Material> materialsOriginal = new List<Material>();
	List<Material> materialsClipping = new List<Material>();
	
	public Rect Rect {
		get {
			return rect;
		}
		set {
			if (value == rect) {
				return;
			}
			rect = value;
			RefreshShaderConstants();
		}
	}
	public float Falloff {
		get {
			return falloff;
		}
		set {
			if (value == falloff) {
				return;
			}
			falloff = value;
			RefreshShaderConstants();
		}
	}
	public List<MeshRenderer> Renderers {
		get {
			return renderers;
		}
	}
	public void Add(MeshRenderer meshRenderer) {
		renderers.Add(meshRenderer);
		// Add only records the pair; the renderer keeps its own material until the next Update
		// while enabled finds the mismatch and swaps it.
		materialsOriginal.Add(meshRenderer.sharedMaterial);
		materialsClipping.Add(GetClippingMaterial(meshRenderer.sharedMaterial));
	}
	public void Remove(MeshRenderer meshRenderer) {
		int i = renderers.IndexOf(meshRenderer);
		if (i == -1) {
			return;
		}
		// When disabled, OnDisable has already put the original material back.
		if (enabled) {
			meshRenderer.sharedMaterial = materialsOriginal[i];
		}
		renderers.RemoveAt(i);
		materialsOriginal.RemoveAt(i);
		materialsClipping.RemoveAt(i);
	}
	public void AddAll(GameObject gameObject) {
		MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < renderers.Length; i++) {
			Add(renderers[i]);
		}
	}
	public void RemoveAll(GameObject gameObject) {
		MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < renderers.Length; i++) {
			Remove(renderers[i]);
		}
	}
	void Awake() {
		positionLast = transform.position;
		for (int i = 0; i < renderers.Count; i++) {
			materialsOriginal.Add(renderers[i].sharedMaterial);
			materialsClipping.Add(GetClippingMaterial(renderers[i].sharedMaterial));
			// Each clip material is listed once, so RefreshShaderConstants sets it once however
			// many renderers share it.
			if (!materials.Contains(materialsClipping[i])) {
				materials.Add(materialsClipping[i]);
			}
		}
	}
	void OnEnable() {
		for (int i = 0; i < renderers.Count; i++) {
			renderers[i].sharedMaterial = materialsClipping[i];
		}
		RefreshShaderConstants();
	}
	void OnDisable() {
		for (int i = 0; i < renderers.Count; i++) {
			renderers[i].sharedMaterial = materialsOriginal[i];
		}
	}
	void Update() {
		for (int i = 0; i < renderers.Count; i++) {
			// A material set on a renderer from outside becomes its new original and gets its own
			// clip material.
			if (renderers[i].sharedMaterial != materialsClipping[i]) {
				materialsOriginal[i] = renderers[i].sharedMaterial;
				materialsClipping[i] = GetClippingMaterial(materialsOriginal[i]);
				renderers[i].sharedMaterial = materialsClipping[i];
			}
		}
		// _Clip holds a world-space centre, so a move of the object must send it again.
		if (positionLast != transform.position) {
			RefreshShaderConstants();
			positionLast = transform.position;
		}
	}
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position + (Vector3)rect.center, new Vector2(rect.width, rect.height));
		Gizmos.DrawWireCube(transform.position + (Vector3)rect.center, new Vector2(rect.width - falloff * 2, rect.height - falloff * 2));
	}
	void RefreshShaderConstants() {
		for (int i = 0; i < materials.Count; i++) {
			materials[i].SetFloat("_Falloff", falloff);
			// A 4 by 2 rect with falloff 0.5 sends half extents 1.5 and 0.5, the inner box that
			// OnDrawGizmos draws.
			materials[i].SetVector("_Clip", new Vector4(transform.position.x + rect.center.x, transform.position.y + rect.center.y,
					rect.width / 2 - falloff, rect.height / 2 - falloff));
		}
	}
	Material GetClippingMaterial(Material material) {
		// A material already on the clip shader is used as it is.
		if (material.shader.name == "tk2d/ClipBlendVertexColor*") {
			return material;
		}
		// Renderers with the same main texture share one clip material.
		for (int i = 0; i < textures.Count; i++) {
			if (textures[i] == material.mainTexture) {
				return materials[i];
			}
		}
		Material materialNew = new Material(Shader.Find("tk2d/ClipBlendVertexColor*"));
		materialNew.name = material.name + " clip";
		materialNew.mainTexture = material.mainTexture;
		materials.Add(materialNew);
		textures.Add(materialNew.mainTexture);
		RefreshShaderConstants();
		return materialNew;
	}
}
