using UnityEngine;
using UnityEngine.UI;

public class SceneSeed : MonoBehaviour {
	public static int seed = 0;

	// Use this for initialization
	void Start () {
		// A fresh random seed per scene; the int upper bound itself is excluded.
		seed = Random.Range (0, int.MaxValue);
	}
}
