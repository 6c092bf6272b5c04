using UnityEngine;

/// <summary>
/// Attach to a root object that has to persist across scene loads.
/// </summary>
public class DontDestroyObject : MonoBehaviour {
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// The whole gameObject survives later scene loads, so a second copy appears if a scene
		// holding it is loaded again.
		DontDestroyOnLoad(gameObject);
	}
}
