using UnityEngine;

/// <summary>
/// Puts the translated text for key on the tk2dTextMesh. While enabled, it is registered with
/// DalrilinLocale.
/// </summary>
public class tk2dTextMeshLocalizer : MonoBehaviour {
    [SerializeField] string key;

	public string Key {
		get {
			return key;
		}
		set {
			// Only an actual change of key re-localizes.
			if (value == key) {
				return;
			}
			key = value;
			Localize();
		}
	}
	public void Localize() {
		this.UseComponent<tk2dTextMesh>().text = DalrilinLocale.Get(key);
	}
	void OnEnable() {
        DalrilinLocale.AddLocalizer(this);
		Localize();
	}
    void OnDisable() {
        DalrilinLocale.RemoveLocalizer(this);
    }
}
