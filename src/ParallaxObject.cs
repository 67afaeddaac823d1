/*
 * Places the object at its start position plus an offset scaled by distance. An offset given
 * before Start is kept and applied once the start position is recorded.
 */
using UnityEngine;

public class ParallaxObject : MonoBehaviour {

	public float distance;
	Vector3 initialPosition;
	/// <summary>
	/// Holds the latest offset passed in before Start, or zero if none was.
	/// </summary>
	Vector3 cachedPosition;
	bool initialized = false;

	// Use this for initialization
	void Start () {
		initialPosition = transform.position;
		initialized = true;

		SetOffset (cachedPosition);
	}

	public void SetOffset(Vector3 position){
		if (initialized) {
			transform.position = initialPosition + position * distance;
		} else {
			cachedPosition = position;
		}
	}
}
