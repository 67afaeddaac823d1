using UnityEngine;

public class SixtyFPSer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only a request; platform vsync settings can override it.
		Application.targetFrameRate = 60;
	}
}
