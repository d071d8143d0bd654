/*
 * Shows on this object's tk2dTextMesh the number of frames counted during the last whole second of
 * game time, and keeps the object across scene loads.
 */
using UnityEngine;

public class tk2dFPS : MonoBehaviour {

	private tk2dTextMesh textmesh;
	private int time;
	private int frames;

	private void Awake() {
		textmesh = GetComponent<tk2dTextMesh>();
		time = 0;
		frames = 0;
		DontDestroyOnLoad(gameObject);
	}
	
	private void Update() {
		if (time != (int)Time.time) {
			time = (int)Time.time;
			textmesh.text = frames + string.Empty;
			frames = 0;
		}
		frames++;
	}
}
