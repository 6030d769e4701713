/*
 * Create spawns a named GameObject carrying this component, which Awake marks to survive scene
 * loads.
 */
using UnityEngine;

public class FFDeviceTokenListener : MonoBehaviour {
	
	public static void Create(){
		GameObject tmp = new GameObject("FFDeviceTokenListener");
		tmp.AddComponent<FFDeviceTokenListener>();
	}
	
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
